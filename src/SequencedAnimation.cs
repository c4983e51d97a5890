/*
 * Runs two animations back to back as one. isPlayingA selects which child receives Update, Pause
 * and Resume and which supplies Current. Each child's StateChanged is copied into this State only
 * while that child is active; when A reports Finished, control passes to B and B is played, and
 * B's Finished finishes the sequence.
 */
using UnityEngine;

public sealed class SequencedAnimation : BaseAnimation, IAnimation {

  IAnimation animationA;
  IAnimation animationB;

  bool isPlayingA;

  SequencedAnimation(IAnimation animationA, IAnimation animationB) {
    isPlayingA = true;

    this.animationA = animationA;
    this.animationB = animationB;

    // A's Finished leaves this State unchanged, so it stays Playing across the handoff to B.
    this.animationA.StateChanged += delegate(AnimationState stateSnapshot) {
      if (isPlayingA) {
        switch (stateSnapshot) {
        case AnimationState.Playing:
          State = AnimationState.Playing;
          break;
        case AnimationState.Paused:
          State = AnimationState.Paused;
          break;
        case AnimationState.Finished:
          isPlayingA = false;
          animationB.Play();
          break;
        }
      }
    };

    this.animationB.StateChanged += delegate(AnimationState stateSnapshot) {
      if (!isPlayingA) {
        switch (stateSnapshot) {
        case AnimationState.Playing:
          State = AnimationState.Playing;
          break;
        case AnimationState.Paused:
          State = AnimationState.Paused;
          break;
        case AnimationState.Finished:
          State = AnimationState.Finished;
          break;
        }
      }
    };
  }

  /// <summary>
  /// Current jumps from A's value to B's at the handoff; it is not rescaled over the combined
  /// Duration.
  /// </summary>
  public override float Current {
    get {
      if (isPlayingA) {
        return animationA.Current;
      } else {
        return animationB.Current;
      }
    }
  }

  public override float Duration {
    get {
      return animationA.Duration + animationB.Duration;
    }
  }

  void Start() { }

  public override void Update(float dt) {
    if (isPlayingA) {
      animationA.Update(dt);
    } else {
      animationB.Update(dt);
    }
  }

  /// <summary>
  /// Play always restarts from A, even if B was active.
  /// </summary>
  public override IAnimation Play() {
    base.Play();

    isPlayingA = true;
    animationA.Play();

    return this;
  }

  public override IAnimation Pause() {
    base.Pause();

    if (isPlayingA) {
      animationA.Pause();
    } else {
      animationB.Pause();
    }

    return this;
  }

  public override IAnimation Resume() {
    base.Resume();

    if (isPlayingA) {
      animationA.Resume();
    } else {
      animationB.Resume();
    }

    return this;
  }

  /// <summary>
  /// isPlayingA is cleared first so A's Finished handler is ignored and B is not played; B's
  /// Finished handler then sets this State.
  /// </summary>
  public override IAnimation Finish() {
    base.Finish();

    isPlayingA = false;
    animationA.Finish();
    animationB.Finish();

    return this;
  }

  /// <summary>
  /// Neither handler copies a Ready state, so only base.Reset sets this State here.
  /// </summary>
  public override IAnimation Reset() {
    base.Reset();

    isPlayingA = true;
    animationA.Reset();
    animationB.Reset();

    return this;
  }

  public static SequencedAnimation Create(IAnimation animationA, IAnimation animationB) {
    return new SequencedAnimation(animationA, animationB);
  }
}
