/*
 * Watches the total imperfect gate count and, once it reaches three or more, enables this object's
 * Flicker and DestroyTimer components.
 */
using UnityEngine;

public sealed class NoBonus : MonoBehaviour {
    private MultiplierTrackerScript multiplierTracker;

    private void Start() {
        multiplierTracker = GameObject.Find("MultiplierTracker").GetComponent<MultiplierTrackerScript>();
        // The handler is subscribed in Start and removed in OnDestroy, so a destroyed object no
        // longer receives the tracker's events.
        multiplierTracker.TotalImperfectGatesChanged += HandleTotalImperfectGatesChanged;
    }

    private void OnDestroy() {
        multiplierTracker.TotalImperfectGatesChanged -= HandleTotalImperfectGatesChanged;
    }

    private void HandleTotalImperfectGatesChanged(int imperfectGates) {
        if(imperfectGates >= 3) {
            var flicker = gameObject.GetComponent<Flicker>();
            var destroyTimer = gameObject.GetComponent<DestroyTimer>();

            flicker.enabled = true;
            destroyTimer.enabled = true;
        }
    }
}
