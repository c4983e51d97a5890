/*
 * Moves the object back and forth along its parent's x axis: out by Distance over MoveTime, back
 * over ReturnTime, then again without end.
 */
using UnityEngine;

public sealed class PurchaseArrow : MonoBehaviour
{
    private IAnimation positionAnimation;
    private const float Distance = 4f;
    private const float MoveTime = 0.3f;
    private const float ReturnTime = 0.6f;
    private Vector3 baseLocalPosition;

    public PurchaseArrow()
    {
        // The Then callback resets and replays the whole chain, which makes the motion loop.
        positionAnimation = LerpAnimation
            .Create(0, Distance, MoveTime)
            .Chain(LerpAnimation.Create(Distance, 0, ReturnTime))
            .Then(() => { positionAnimation.Reset().Play(); });
    }

	// Use this for initialization
	void Start ()
    {
        // The offset is added to the position captured here, so the arrow swings around where the
        // scene placed it.
        baseLocalPosition = transform.localPosition;
        positionAnimation.Reset().Play();
	}
	
	// Update is called once per frame
	void Update ()
    {
        positionAnimation.Update(Time.deltaTime);
        transform.localPosition = baseLocalPosition + Vector3.right*positionAnimation.Current;
	}
}
