/*
 * Tests animations built from parts: a chain runs its parts one after another and a sync runs them
 * together. Then, Pause, Resume, Finish and Reset act on the whole, and every animation is stepped
 * by hand in fixed ticks.
 */
using System.Collections.Generic;
using Xunit;

public class AnimationTests
{
	/// <summary>
	/// Steps in 0.05 s ticks, and the 1e-4 margin stops float drift from adding a tick: for 0.1 s,
	/// t is about 0.1 after two ticks, which is not below 0.0999, so there are exactly two updates.
	/// </summary>
	static void Run(IAnimation animation, float seconds)
	{
		for (float t = 0; t < seconds - 1e-4f; t += 0.05f) animation.Update(0.05f);
	}

	[Fact]
	public void ChainPlaysItsPartsInOrderPausesAndRunsTheActionAtTheEnd()
	{
		var log = new List<string>();
		IAnimation slideOut = LerpAnimation.Create(0f, -2f, 0.2f);
		IAnimation hold = DelayAnimation.Create(-2f, 1f);
		IAnimation slideBack = LerpAnimation.Create(-2f, 0f, 0.2f).Then(() => log.Add("done"));
		IAnimation chain = slideOut.Chain(hold).Chain(slideBack);
		chain.StateChanged += state => log.Add(state.ToString());

		chain.Play();
		Run(chain, 0.1f);
		// This is halfway through the 0.2 s slide from 0 to -2, so -1.
		Assert.Equal(-1f, chain.Current, 3);
		chain.Pause();
		Run(chain, 1f);
		Assert.Equal(-1f, chain.Current, 3);
		chain.Resume();
		Run(chain, 0.1f);
		Assert.Equal(AnimationState.Finished, slideOut.State);
		Assert.Equal(AnimationState.Playing, hold.State);
		// The 1 s hold takes the first second, and the last 0.1 s runs halfway through slideBack
		// from -2 to 0, which is -1 again.
		Run(chain, 1.1f);
		Assert.Equal(AnimationState.Playing, slideBack.State);
		Assert.Equal(-1f, chain.Current, 3);
		Run(chain, 0.1f);
		Assert.Equal(0f, chain.Current, 3);
		Assert.Equal(AnimationState.Finished, chain.State);
		Assert.Equal(1.4f, chain.Duration, 3);
		// Only the chain's own state changes are logged, and the Then action runs before the chain
		// reports Finished.
		Assert.Equal(new[] { "Playing", "Paused", "Playing", "done", "Finished" }, log);
	}

	[Fact]
	public void SyncPlaysBothTogetherAndFinishesWithTheLonger()
	{
		IAnimation a = SmoothStepAnimation.Create(0f, 1f, 0.2f), b = OvershootAnimation.Create(0f, 1f, 0.4f, 1.2f);
		IAnimation both = a.Sync(b);
		IAnimation mirror = WaitAnimation.Create(both);
		both.Play();
		Run(both, 0.2f);
		Assert.Equal(AnimationState.Finished, a.State);
		Assert.Equal(1f, both.Current, 3);
		Assert.True(b.Current > 1f, "the overshoot passes its end before settling");
		Assert.Equal(AnimationState.Playing, mirror.State);
		Run(both, 0.2f);
		Assert.Equal(1f, b.Current, 3);
		Assert.Equal(AnimationState.Finished, both.State);
		Assert.Equal(AnimationState.Finished, mirror.State);
		Assert.Equal(0.4f, both.Duration, 3);
	}

	[Fact]
	public void FinishSkipsAChainToItsEndAndResetPlaysItAgain()
	{
		int done = 0;
		IAnimation chain = LerpAnimation.Create(0f, 1f, 0.2f).Chain(LerpAnimation.Create(1f, 2f, 0.2f)).Then(() => done++);
		chain.Play();
		Run(chain, 0.1f);
		chain.Finish();
		Assert.Equal(AnimationState.Finished, chain.State);
		Assert.Equal(2f, chain.Current);
		Assert.Equal(1, done);
		chain.Play();
		Assert.Equal(AnimationState.Finished, chain.State);

		chain.Reset();
		Assert.Equal(0f, chain.Current);
		chain.Play();
		Run(chain, 0.3f);
		// The first 0.2 s lerp ends at 1, and the remaining 0.1 s is halfway from 1 to 2, giving
		// 1.5.
		Assert.Equal(1.5f, chain.Current, 3);
		Run(chain, 0.1f);
		Assert.Equal(AnimationState.Finished, chain.State);
		Assert.Equal(2, done);
	}
}
