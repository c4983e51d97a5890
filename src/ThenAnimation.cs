/*
 * Wraps an animation and runs a callback when it finishes, otherwise passing every call and value
 * straight through.
 */
using System;
using UnityEngine;

public sealed class ThenAnimation : BaseAnimation {
  IAnimation previous;
  Action action;

  ThenAnimation(IAnimation previous, Action action) {
    this.previous = previous;
    this.action = action;

    // The action runs before State becomes Finished, so code inside it still sees the earlier
    // State; it runs again every time previous reports Finished, such as after a replay.
    this.previous.StateChanged += delegate(AnimationState stateSnapshot) {
      if (stateSnapshot == AnimationState.Finished) {
        this.action();
      }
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

  public override void Update(float dt) {
    previous.Update(dt);
  }

  public override IAnimation Play() {
    previous.Play();

    return this;
  }

  public override IAnimation Pause() {
    previous.Pause();

    return this;
  }

  public override IAnimation Resume() {
    previous.Resume();

    return this;
  }

  public override IAnimation Finish() {
    previous.Finish();

    return this;
  }

  public override IAnimation Reset() {
    previous.Reset();

    return this;
  }

  public static ThenAnimation Create(IAnimation previous, Action action) {
    return new ThenAnimation(previous, action);
  }
}
