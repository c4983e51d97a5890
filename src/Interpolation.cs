/*
 * Builds Vector3 curves that map a parameter t, nominally 0 to 1, to a point, and lets them be
 * composed. Chain, Combine and CrossFade each wrap this curve and another in a new composite. The
 * composite's Interplolate calls the wrapped curves with a remapped or shared t. The leaf curves
 * move linearly, overshoot or snap between fixed start and end points, so composites can nest to
 * any depth.
 */
using System;
using UnityEngine;

public abstract class Vector3BaseInterpolation : IInterpolation<Vector3>
{
	// Abstract methods
	public abstract Vector3 Interplolate(float t);

	// Methods	
	public IInterpolation<Vector3> Chain(IInterpolation<Vector3> nextInterpolation, float crossOverPoint)
	{
		return new Vector3ChainInterpolation(this, nextInterpolation, crossOverPoint);
	}

	public IInterpolation<Vector3> Combine(IInterpolation<Vector3> parallelInterploation, Func<Vector3, Vector3, Vector3> combiner)
	{
		return new Vector3CombineInterpolation(this, parallelInterploation, combiner);
	}

	public IInterpolation<Vector3> CrossFade(IInterpolation<Vector3> otherInterpolation)
	{
		return new Vector3CrossFadeInterpolation(this, otherInterpolation);
	}
}

public sealed class Vector3ChainInterpolation : Vector3BaseInterpolation
{
	// Variables
	private IInterpolation<Vector3> interpolationA;
	private IInterpolation<Vector3> interpolationB;
	private float crossOverPoint;

	// Constructors
	public Vector3ChainInterpolation(IInterpolation<Vector3> interpolationA, IInterpolation<Vector3> interpolationB,
		float crossOverPoint)
	{
		this.interpolationA = interpolationA;
		this.interpolationB = interpolationB;
		this.crossOverPoint = crossOverPoint;
	}

	// Methods
	public override Vector3 Interplolate(float t)
	{
		// Example with crossOverPoint 0.25: t 0.1 gives A at 0.4, and t 0.5 gives B at (0.5 -
		// 0.25) / 0.75, about 0.33, so each part sees its own 0 to 1 range.
		if (t < crossOverPoint)
		{
			return interpolationA.Interplolate(t / crossOverPoint);
		}
		
		return interpolationB.Interplolate((t - crossOverPoint) / (1.0f - crossOverPoint));
	}
}

public sealed class Vector3CombineInterpolation : Vector3BaseInterpolation
{
	// Variables
	private IInterpolation<Vector3> interploationA;
	private IInterpolation<Vector3> interploationB;
	private Func<Vector3, Vector3, Vector3> combiner;

	// Constructors
	public Vector3CombineInterpolation(IInterpolation<Vector3> interploationA, IInterpolation<Vector3> interploationB, 
		Func<Vector3, Vector3, Vector3> combiner)
	{
		this.interploationA = interploationA;
		this.interploationB = interploationB;
		this.combiner = combiner;
	}

	// Methods
	public override Vector3 Interplolate(float t)
	{
		// Both curves get the same t, and the combiner (for example, addition) merges their two
		// points.
		return combiner(interploationA.Interplolate(t), interploationB.Interplolate(t));
	}
}

public sealed class Vector3CrossFadeInterpolation : Vector3BaseInterpolation
{
	// Variables
	private IInterpolation<Vector3> interpolationA;
	private IInterpolation<Vector3> interpolationB;

	// Constructors
	public Vector3CrossFadeInterpolation(IInterpolation<Vector3> interpolationA, IInterpolation<Vector3> interpolationB)
	{
		this.interpolationA = interpolationA;
		this.interpolationB = interpolationB;
	}

	// Methods
	public override Vector3 Interplolate(float t)
	{
		var valueA = interpolationA.Interplolate(t);
		var valueB = interpolationB.Interplolate(t);
		// t weights valueA and 1 - t weights valueB, so the result is B at t 0, A at t 1, and
		// their midpoint at 0.5.
		return valueA * t + valueB * (1.0f - t);
	}
}

public sealed class Vector3LinearInterpolation : Vector3BaseInterpolation
{
	// Variables
	private Vector3 start;
	private Vector3 end;

	// Constructors
	public Vector3LinearInterpolation(Vector3 start, Vector3 end)
	{
		this.start = start;
		this.end = end;
	}

	// Methods
	public override Vector3 Interplolate(float t)
	{
		// Vector3.Lerp clamps t to 0..1, so values outside that range stay at the end points.
		return Vector3.Lerp(start, end, t);
	}
}

public sealed class Vector3OvershootInterpolation : Vector3BaseInterpolation
{
	// Variables
	private Vector3 start;
	private Vector3 end;
	private float tension;

	// Constructors
	public Vector3OvershootInterpolation(Vector3 start, Vector3 end, float tension)
	{
		this.start = start;
		this.end = end;
		this.tension = tension;
	}

	public Vector3OvershootInterpolation(Vector3 start, Vector3 end) : this(start, end, 1.2f)
	{
	}

	// Methods
	public override Vector3 Interplolate(float t)
	{
		float t1 = t - 1.0f;
		// This polynomial gives 0 at t 0 and 1 at t 1 and rises past 1 in between. With tension
		// 1.2, t 0.8 gives 0.04 * 0.76 + 1 = 1.0304, slightly beyond end. t is not clamped.
		float result = t1 * t1 * ((tension + 1.0f) * t1 + tension) + 1.0f;
		return start + (end - start) * result;
	}
}

public sealed class Vector3SnapInterpolation : Vector3BaseInterpolation 
{
	// Variables
	private Vector3 start;
	private Vector3 end;

	// Constructors
	public Vector3SnapInterpolation(Vector3 start, Vector3 end)
	{
		this.start = start;
		this.end = end;
	}

	// Methods
	public override Vector3 Interplolate(float t)
	{
		// The switch happens at exactly 0.5, which already returns end.
		if (t < 0.5f)
		{
			return start;
		}

		return end;
	}
}
