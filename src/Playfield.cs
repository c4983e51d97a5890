/*
 * Maps grid lanes to positions inside the playfield's unit square, where each lane is 1/GridHeight
 * tall and lanes stack upward from -0.5.
 */
using UnityEngine;

public sealed class Playfield : MonoBehaviour {
    public float BoxScale {
        get {
            return 1.0f / GameScript.GridHeight;
        }
    }

    public Vector3 LanePosition(int lane, float xScale) {
        // Lane centers sit half a box above each lane's bottom edge: if GridHeight were 10, lane 0
        // would be at y -0.45 and lane 9 at 0.45.
        return new Vector3(xScale, BoxScale * (lane + 0.5f) - 0.5f, 0);
    }

    public Vector3 LanePositionInWorld(int lane, float xScale) {
        return transform.TransformPoint(LanePosition(lane, xScale));
    }

    private void Awake() {
    }

    // Use this for initialization
    void Start () {
    }
}
