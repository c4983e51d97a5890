/*
 * Performs a single eased tween from start to end over duration, advanced only by explicit
 * Update(dt) calls while Playing.
 */
using UnityEngine;

public sealed class SmoothStepAnimation : BaseAnimation, IAnimation {

  float start;
  float end;
  float duration;

  float time;
  float current;

  SmoothStepAnimation(float start, float end, float duration) {
    this.start = start;
    this.end = end;
    this.duration = duration;
  }

  public override float Current {
    get {
      return current;
    }
  }

  public override float Duration {
    get {
      return duration;
    }
  }

  /// <summary>
  /// Time is clamped so the last step lands exactly on end and the equality check marks Finished;
  /// with duration 1, a time of 0.9 plus dt 0.2 clamps to 1.
  /// </summary>
  public override void Update(float dt) {
    if (State == AnimationState.Playing) {
      time += dt;
      if (time > duration) {
        time = duration;
      }

      current = Mathf.SmoothStep(start, end, time/duration);

      if (time == duration) {
        State = AnimationState.Finished;
      }
    }
  }

  public override IAnimation Play() {
    base.Play();

    time = 0f;
    current = start;

    return this;
  }

  public override IAnimation Finish() {
    base.Finish();

    time = duration;
    current = end;

    return this;
  }
  
  public override IAnimation Reset() {
    base.Reset();

    time = 0f;
    current = start;

    return this;
  }

  public static SmoothStepAnimation Create(float start, float end, float duration) {
    return new SmoothStepAnimation(start, end, duration);
  }
}
