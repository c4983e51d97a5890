using UnityEngine;

public static class Steering
{
	// Returns the acceleration that will make the object '(position, velocity)'
	// arrive at 'targetPosition' with speed 'speed'.

	public static Vector3 Arrive(
		Vector3 position,
		Vector3 velocity,
		Vector3 targetPosition,
		float speed,
		float slowingDistance)
	{
		Vector3 toTarget = targetPosition - position;
		// Direction only; the speed is scaled below.
		Vector3 desiredVelocity = toTarget.normalized;

		float distance = toTarget.magnitude;
		
		if (distance > slowingDistance)
		{
			desiredVelocity *= speed;
		}
		else
		{
			// Inside the slowing radius the speed falls linearly, e.g. speed 10 at half the radius
			// gives 5, and 0 at the target.
			desiredVelocity *= speed * distance / slowingDistance;
		}
				
		// Steering term: the change needed to turn the current velocity into the desired one.
		return desiredVelocity - velocity;
	}
}
