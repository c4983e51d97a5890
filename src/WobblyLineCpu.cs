using UnityEngine;

// This little hack is only applicable during scene transitions, hence higher velocities are
// unlikely to be part of normal gameplay.
//
// Because the center-gate will be interacted with right after the scene is fully loaded, but
// not the outter gates, we will detect ridiculously high velocities and corrrect them.
public sealed class WobblyLineCpu : MonoBehaviour
{
    /// <summary>
    /// Upper bound on the speed of the inner points; the check compares squared magnitudes, so this
    /// is 2048 units per second.
    /// </summary>
    public const float MaxSpeed = 2048f;
    public int points = 5;
    public float k = 2.8f;
    public float damping = 0.8f;
    public float sleepDelay = 2.0f;
    
    private LineRenderer lineRenderer;
    private bool isSleeping = false;
    private Vector3[] origins;
    private Vector3[] positions;
    private Vector3[] velocities;
    private float timeTillSleep = 0.0f;
    
    private void Awake()
    {
        this.lineRenderer = this.GetComponent<LineRenderer>();
        // The point count is read only here, so changing points after Awake puts the arrays and
        // the renderer out of step. At least 2 points are needed, otherwise the spacing below
        // divides by zero.
        this.lineRenderer.SetVertexCount(this.points);
        
        this.origins = new Vector3[this.points];
        this.positions = new Vector3[this.points];
        this.velocities = new Vector3[this.points];

        int i = 0;
        
        for (i = 0; i < this.points; ++i)
        {
            // LinearSpring is just the distane between two points, so we need to
            // multiply this by the number of gaps there are inbetween the ends.
            this.origins[i] = new Vector3(i / ((float)this.points - 1), 0, 0);
            this.positions[i] = this.origins[i];
        }

        this.timeTillSleep = 0;
    }

    private void Update()
    {
        if (this.isSleeping)
        {
            // Don't do any updates anymore. The scene is unloaded soon by now.
            return;
        }
        
        // The sleep countdown only runs while a pause controller exists, so without one the line
        // never goes to sleep.
        if (Services.PauseController != null)
        {
            if (Services.PauseControllerScript.IsPaused == true)
            {
                // In case we accidentily start the wobble before the touch controller scene has been fully transitioned out.
                return;
            }
        
            if (this.isSleeping == false)
            {
                this.timeTillSleep += Time.deltaTime;

                if (this.timeTillSleep >= this.sleepDelay)
                {
                    this.isSleeping = true;
                }
            }
        }

        int i;
        
        // First, apply forces between each node.
        for (i = 0; i < this.points - 1; ++i)
        {
            // The rest length between neighbours is 1/(points-1), for example 0.25 with 5 points.
            // Half the force goes to each end of a pair, in opposite directions.
            Vector3 force = WobblyLineCpu.LinearSpring(this.positions[i], this.positions[i + 1], this.k, 1.0f / (this.points - 1)) * 0.5f;
            this.velocities[i] += force;
            this.velocities[i + 1] -= force;

            this.velocities[i] += WobblyLineCpu.LinearSpring(this.positions[i], this.origins[i], this.k);
        }

        // The last point is skipped by the loop above, so its pull back to its origin is added
        // here.
        this.velocities[this.points - 1] += WobblyLineCpu.LinearSpring(this.positions[this.points - 1], this.origins[this.points - 1], this.k);
        
        // Only the inner points move; the two end points stay put, although their velocities still
        // build up.
        for (i = 1; i < this.points - 1; ++i)
        {
            if (this.velocities[i].sqrMagnitude > (WobblyLineCpu.MaxSpeed * WobblyLineCpu.MaxSpeed))
            {
                this.velocities[i] = this.velocities[i].normalized * WobblyLineCpu.MaxSpeed;
            }
            
            // Damping scales the velocity once per frame rather than per second, so the wobble
            // settles faster at higher frame rates.
            this.velocities[i] *= this.damping;
            this.positions[i] += this.velocities[i] * Time.deltaTime;
        }
        
        for (i = 0; i < this.points; ++i)
        {
            this.lineRenderer.SetPosition(i, this.positions[i]);
        }
    }

    public void Disturb(float position, Vector3 impulse, float radius)
    {
        int i;
        
        for (i = 0; i < this.points; ++i)
        {
            // An exact x match gets the full impulse. Elsewhere the impulse is scaled by
            // radius/distance, so points near the touch receive more than the impulse itself: at
            // distance radius/4 they get 4x.
            if (this.positions[i].x == position)
            {
                this.velocities[i] += impulse;
            }
            else
            {
                float distance = this.positions[i].x - position;
                
                if (Mathf.Abs(distance) < radius)
                {
                    this.velocities[i] += impulse * radius / Mathf.Abs(distance);
                }
            }
        }
        
        this.isSleeping = false;
        this.timeTillSleep = 0f;
    }

    public void DisturbRelative(Vector3 position, float amount, float radius)
    {
        int i;
        float yPos = 0f;
        
        for (i = 0; i < this.points; ++i)
        {
            // The push is scaled by the object's local y position, so a line at y = 0 cannot be
            // disturbed this way.
            yPos = this.gameObject.transform.localPosition.y;
            
            if (this.positions[i].x == position.x)
            {
                this.velocities[i] += new Vector3(0, yPos * amount, 0);
            }
            else
            {
                // Unlike Disturb, this measures the full 3D distance, not just the x offset.
                float distance = (this.positions[i] - position).magnitude;
                
                if (distance < radius)
                {
                    this.velocities[i] += new Vector3(0, yPos * amount, 0) * radius / Mathf.Abs(distance);
                }
            }
        }

        // The sleep timer is not reset here, unlike Disturb, so the line may fall asleep again
        // soon afterwards.
        this.isSleeping = false;
    }
    
    private static Vector3 LinearSpring(Vector3 a, Vector3 b, float k, float naturalLength)
    {
        // Two points in the same place have no direction, so a push along +x of rest length is
        // returned instead of normalizing a zero vector.
        if (a == b)
        {
            return new Vector3(naturalLength, 0, 0);
        }
        else
        {
            var diff = b - a;
            return diff.normalized * (diff.magnitude - naturalLength) * k;
        }
    }
    
    /// <summary>
    /// Pulls a point toward its anchor with a force proportional to the offset, with no rest
    /// length.
    /// </summary>
    private static Vector3 LinearSpring(Vector3 a, Vector3 b, float k)
    {
        return (b - a) * k;
    }
}
