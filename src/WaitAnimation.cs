/*
 * Mirrors another animation's State, Current and Duration without driving it: Update, Play, Pause,
 * Resume and Finish do nothing, so the wrapped animation has to be advanced elsewhere.
 */
using UnityEngine;

public sealed class WaitAnimation : BaseAnimation {

  IAnimation previous;

  WaitAnimation(IAnimation previous) {
    this.previous = previous;

    // The state is copied up front because StateChanged reports only later changes.
    State = previous.State;

    this.previous.StateChanged += delegate(AnimationState stateSnapshot) {
      State = stateSnapshot;
    };
  }

  public override float Current {
    get {
      return previous.Current;
    }
  }

  public override float Duration {
    get {
      return previous.Duration;
    }
  }

  public override void Update(float dt) { }

  public override IAnimation Play() {
    return this;
  }

  public override IAnimation Pause() {
    return this;
  }

  public override IAnimation Resume() {
    return this;
  }

  public override IAnimation Finish() {
    return this;
  }

  public static WaitAnimation Create(IAnimation previous) {
    return new WaitAnimation(previous);
  }
}
