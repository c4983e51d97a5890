/*
 * Makes activating this mesh button call Resume on the assigned object's ResumeScript.
 */
using UnityEngine;

public sealed class ResumeActivatedScript : MonoBehaviour
{
    public GameObject resume;

    private void Start()
    {
        MeshButtonScript meshButton = gameObject.GetComponent<MeshButtonScript>();
        meshButton.Activated += () =>
        {
            resume.GetComponent<ResumeScript>().Resume();
        };
    }
}
