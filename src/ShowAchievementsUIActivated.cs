/*
 * Opens the active social service's achievements UI whenever the attached mesh button is
 * activated.
 */
using UnityEngine;

public sealed class ShowAchievementsUIActivated : MonoBehaviour {

    private void Start() {
        var meshButton = gameObject.GetComponent<MeshButtonScript>();
        var social = GameObject.Find("SocialManager").GetComponent<SocialManager>().Active;

        meshButton.Activated += () => {
            social.ShowAchievementsUI();
        };
    }
}
