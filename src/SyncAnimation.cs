/*
 * Runs two animations in parallel: Update and every control call go to both children, Current
 * comes from A alone, and Duration is the longer of the two.
 */
using UnityEngine;

public sealed class SyncAnimation : BaseAnimation {

  IAnimation animationA;
  IAnimation animationB;

  SyncAnimation(IAnimation animationA, IAnimation animationB) {
    this.animationA = animationA;
    this.animationB = animationB;

    // A state change in either child recomputes the combined state.
    animationA.StateChanged += delegate(AnimationState stateSnapshot) {
      updateState();
    };

    animationB.StateChanged += delegate(AnimationState stateSnapshot) {
      updateState();
    };
  }

  public override float Current {
    get {
      return animationA.Current;
    }
  }

  public override float Duration {
    get {
      return Mathf.Max(animationA.Duration, animationB.Duration);
    }
  }

  public override void Update(float dt) {
    animationA.Update(dt);
    animationB.Update(dt);
  }

  /// <summary>
  /// The base methods are not called; State follows only from the children's StateChanged events.
  /// </summary>
  public override IAnimation Play() {
    animationA.Play();
    animationB.Play();

    return this;
  }

  public override IAnimation Pause() {
    animationA.Pause();
    animationB.Pause();

    return this;
  }

  public override IAnimation Resume() {
    animationA.Resume();
    animationB.Resume();

    return this;
  }

  public override IAnimation Finish() {
    animationA.Finish();
    animationB.Finish();

    return this;
  }

  public override IAnimation Reset() {
    animationA.Reset();
    animationB.Reset();

    return this;
  }

  /// <summary>
  /// Priority runs Playing, Paused, Ready, then Finished, so the pair reads Finished only once
  /// neither child is in another state; A Finished with B Playing still reads Playing.
  /// </summary>
  void updateState() {
    if (animationA.State == AnimationState.Playing || animationB.State == AnimationState.Playing) {
      State = AnimationState.Playing;
    } else if (animationA.State == AnimationState.Paused || animationB.State == AnimationState.Paused) {
      State = AnimationState.Paused;
    } else if (animationA.State == AnimationState.Ready || animationB.State == AnimationState.Ready) {
      State = AnimationState.Ready;
    } else if (animationA.State == AnimationState.Finished || animationB.State == AnimationState.Finished) {
      State = AnimationState.Finished;
    }
  }
  
  public static SyncAnimation Create(IAnimation animationA, IAnimation animationB) {
    return new SyncAnimation(animationA, animationB);
  }
}
