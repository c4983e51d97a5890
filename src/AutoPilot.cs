using UnityEngine;

/// <summary>
/// When the P key switches it on, each frame snaps the player to the entity that findNextEntity
/// picks from the entity controller's list, which is the gate with the smallest time. The player's
/// move and resize animations start first, and then its grid position, desired position and size
/// are set to match that gate. The component turns itself off in scenes without a "Game" object.
/// </summary>
public sealed class AutoPilot : MonoBehaviour {
    private EntityControllerScript entityControllerScript;
    private BaseEntity nextEntity;
    private bool autopilot;

    /// <summary>
    /// Without a "Game" object the component disables itself, so Update never runs and the entity
    /// controller lookup is skipped.
    /// </summary>
    void Awake() {
        if (GameObject.Find("Game") == null) {
            enabled = false;
            return;
        }
        entityControllerScript = GameObject.Find("EntityController").GetComponent<EntityControllerScript>();
        autopilot = false;
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.P)) {
            autopilot = !autopilot;
        }

        if (autopilot) {
            nextEntity = findNextEntity();

            if (nextEntity != null) {
                if (nextEntity is BaseGate) {
                    var nextGate = (BaseGate)nextEntity;
                    // Gate centers count from the other end of the grid: with GridHeight 10 and
                    // center 2, the expected player position is 10 - 1 - 2 = 7.
                    var expectedPos = GameScript.GridHeight - 1 - nextGate.center;

                    if (Services.PlayerScript.Pos != expectedPos) {
                        // The animation direction is target minus current, as the keys give it;
                        // it plays only when the values differ.
                        Services.PlayerScript.MoveAnim(expectedPos - Services.PlayerScript.Pos);
                    }

                    if (Services.PlayerScript.Size != nextGate.size) {
                        Services.PlayerScript.ResizeAnim(Services.PlayerScript.Size - nextGate.size);
                    }

                    // The comparisons above read Pos and Size before these calls set the new grid
                    // values. If they ran after these calls, the differences could be zero and no
                    // animation would play.
                    Services.PlayerScript.SetPosGrid(GameScript.GridHeight - 1 - nextGate.center);
                    Services.PlayerScript.DesiredPosition = GameScript.GridHeight - 1 - nextGate.center;
                    Services.PlayerScript.FitInsideGate(Services.PlayerScript.Size, true);

                    Services.PlayerScript.ResizeGrid(nextGate.size);
                    Services.PlayerScript.DesiredSize = nextGate.size;
                } else if (nextEntity is BodyDoubleTriggerScript) {
                    var nextDoubleTrigger = (BodyDoubleTriggerScript) nextEntity;
                    var expectedPos = GameScript.GridHeight - 1 - nextDoubleTrigger.center;

                    if (Services.PlayerScript.Pos != expectedPos) {
                        Services.PlayerScript.MoveAnim(expectedPos - Services.PlayerScript.Pos);
                    }

                    if (Services.PlayerScript.Size != 1) {
                        Services.PlayerScript.ResizeAnim(Services.PlayerScript.Size - 1);
                    }

                    Services.PlayerScript.SetPosGrid(nextDoubleTrigger.center);
                    Services.PlayerScript.DesiredPosition = nextDoubleTrigger.center;

                    Services.PlayerScript.ResizeGrid(1);
                    Services.PlayerScript.DesiredSize = 1;
                } else if (nextEntity is SlowMoTriggerScript) {
                    var nextSlowMoTrigger = (SlowMoTriggerScript) nextEntity;
                    var expectedPos = GameScript.GridHeight - 1 - nextSlowMoTrigger.center;

                    if (Services.PlayerScript.Pos != expectedPos) {
                        Services.PlayerScript.MoveAnim(expectedPos - Services.PlayerScript.Pos);
                    }

                    if (Services.PlayerScript.Size != 1) {
                        Services.PlayerScript.ResizeAnim(Services.PlayerScript.Size - 1);
                    }

                    Services.PlayerScript.SetPosGrid(nextSlowMoTrigger.center);
                    Services.PlayerScript.DesiredPosition = nextSlowMoTrigger.center;

                    Services.PlayerScript.ResizeGrid(1);
                    Services.PlayerScript.DesiredSize = 1;
                }
            }
        }
    }

    /// <summary>
    /// Scans every entity and keeps the gate with the smallest time. Entities without a BaseGate
    /// component are skipped, and on a tie the earlier gate in the list is kept. An empty list, or
    /// a list with no gates, returns null, which Update treats as nothing to do.
    /// </summary>
    BaseEntity findNextEntity() {
        BaseEntity minEntity = null;

        foreach(var o in entityControllerScript.Entities) {
            var gate = o.GetComponent<BaseGate>();
            if(gate != null) {
                if(minEntity == null) {
                    minEntity = gate;
                } else if (gate.time < minEntity.time) {
                    minEntity = gate;
                }
            }
        }

        return minEntity;
    }
}
