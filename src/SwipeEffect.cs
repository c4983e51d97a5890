using UnityEngine;
using System.Runtime.CompilerServices;

/// <summary>
/// Moves a trail object from one screen point to another and then removes it. Setup, and Reverse if
/// wanted, must run before Start. Start places the object at the from point and starts a chained
/// animation. Update uses that animation's Current value to move between the two points, placed 100
/// units in front of the "Camera" object. When the first part ends, the trail width is set to zero,
/// and after a delay the object is destroyed.
/// </summary>
public class SwipeEffect : MonoBehaviour {
    private IAnimation swipeAnim;
    private Vector2 from, to;
    private GameObject cameraObj;

    void Start() {
        cameraObj = GameObject.Find("Camera");
        // This reads the from point, so a Setup call that comes after Start would not change where
        // the trail begins.
        transform.position = cameraObj.camera.ScreenToWorldPoint(new Vector3(from.x, from.y, 100.0f));
        swipeAnim = OvershootAnimation.Create(1.0f, 0.0f, 0.3f, 0.0f)
                   .Then(() => { if (gameObject.GetComponent<TrailRenderer>())
                                      gameObject.GetComponent<TrailRenderer>().startWidth = 0.0f; })
                   .Chain(DelayAnimation.Create(1.0f, 2.5f))
                   .Then(() => Destroy(gameObject));

        swipeAnim.Play();
    }

    void Update() {
        swipeAnim.Update(Time.deltaTime);

        if (swipeAnim.State == AnimationState.Playing) {
            var newPos = Vector2.Lerp(from, to, swipeAnim.Current);
            transform.position = cameraObj.camera.ScreenToWorldPoint(new Vector3(newPos.x, newPos.y, 100.0f));
        }
    }

    public void Setup(Vector2 from, Vector2 to) {
        this.from = from;
        this.to = to;
    }

    public void Reverse() {
        var temp = from;
        from = to;
        to = temp;
    }
}
