/// <summary>
/// Represents any function that maps a value t from range 0 .. 1 to some generic result (T). This can be a color, a position,
/// any kind of object, a float, whatever.
/// </summary>
/// <typeparam name="T">The type of the object to be interpolated.</typeparam>
public interface IInterpolation<T>
{
    /// <summary>
    /// Returns some interpolated data for any given value t. The value t should range from 0 to 1, giving back the
    /// type you're interpolating, like an arbitary number, a position, etc.
    /// </summary>
    /// <param name="t">The time from start to end ranged from 0 to 1.</param>
    /// <returns>The interpolated data in the type you defined.</returns>
    T Interplolate(float t);
    
    /// <summary>
    /// Chains two interpolations by defining a point of time from 0 to 1 to mark
    /// where to slit this interpolation and subsequently apply the next interpolation. 
    /// </summary>
    /// <param name="nextInterpolation">The next interpolation to continue interpolation.</param>
    /// <param name="crossOverPoint">The point at when to switch; from 0 to 1.</param>
    /// <returns>A new interpolation that will take care of the chained interpolations.</returns>
    IInterpolation<T> Chain(IInterpolation<T> nextInterpolation, float crossOverPoint);

    /// <summary>
    /// Combines two interpolations in a way, that the next interpolation will be continued after this
    /// interpolation gone finished. Usually, graphs like Sin() would stretch from 0 to 1 while delivering
    /// -1 .. 1 results (as a designer, of course, you want to be able to tween some object's alpha from 0 to 1),
    /// so this method merges two interploations to join to only one, but the combiner will be heavily used to scale
    /// the outputs from this interpolation and the one passed via arguments.
    /// </summary>
    /// <param name="parallelInterploation">The interpolation to combine with.</param>
    /// <param name="combiner">The combiner to calculate the actual values.</param>
    /// <returns>A new interpolation that interpolates join and continue.</returns>
    IInterpolation<T> Combine(IInterpolation<T> parallelInterploation, System.Func<T, T, T> combiner);

    /// <summary>
    /// Fades two interpolations over each other so that at the first frame, the alpha value interpolates
    /// from 1.0f to 0.0f, while at the last frame, the alpha value interpolates from 0.0f to 1.0f, mixing both
    /// interpolations together.
    /// </summary>
    /// <param name="otherInterpolation">The interpolation to crossfade with.</param>
    /// <returns>A new interpolation that merges both interpolations over each other.</returns>
    IInterpolation<T> CrossFade(IInterpolation<T> otherInterpolation);
}
