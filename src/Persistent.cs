using UnityEngine;

public sealed class Persistent : MonoBehaviour {
    public bool destroyOnLoad;
    
    /// <summary>
    /// Keeps this object across scene loads. With destroyOnLoad set, it is removed on the next
    /// level load instead.
    /// </summary>
    void Awake() {
        DontDestroyOnLoad(gameObject);
    }

    void OnLevelWasLoaded(int level) {
        if(destroyOnLoad) {
            // The new scene's scripts look the camera up again, not this one going away.
            Services.Reset();
            Destroy(this.gameObject);
        }
    }
}
