/*
 * A slow-mo pickup that travels along one playfield lane. Load copies timing from the def and
 * flips its lane index. Start parents and scales the object and sets up a 1D trigger collider, and
 * Update syncs the collider and transform to the entity position. When the player scores against
 * it, it plays a sound and adds a new SlowMoEffectScript to the player. It then leaves the entity
 * controller, adds 10 score and 1 multiplier, destroys itself and updates achievements, with ids
 * chosen by device model.
 */
using System;

using UnityEngine;

public sealed class SlowMoTriggerScript : BaseEntity 
{
    public AudioClip pickUpSound;
    public int center;

    private Collider1D collider1d;

	#region MonoBehaviour
	
	public override void Awake()
	{
        base.Awake();

        this.center = 0;
	}
    
    public void Load(SlowMoTriggerDef def)
    {
        Load (def.time, def.speed, def.type);
        
        // With GridHeight 5, a def center of 1 becomes lane 3.
        this.center = GameScript.GridHeight - def.center - 1;
    }
    
    public void Start()
    {
        float boxScale = Services.PlayfieldScript.BoxScale;
        
        transform.parent = Services.Playfield.transform;
		// An initial placement along x, used until the first Update moves it to its lane.
		transform.localPosition = new Vector3(this.position, 0f, 0f);
        transform.localScale = new Vector3(boxScale, boxScale, boxScale);

		this.collider1d = this.gameObject.GetComponent<Collider1D>();

		this.collider1d.Width = boxScale;
		// This starting value only lasts until the first Update writes the real position.
		this.collider1d.Position = 1000f;
		this.collider1d.State = CollisionState.Incoming;
		this.collider1d.isTrigger = true;
    }

    public override void Update()
    {		
		base.Update();

		this.collider1d.Position = Position;

        transform.localPosition = Services.PlayfieldScript.LanePosition(this.center, this.position);
    }

    public override void OnScore(GameObject other)
    {
		// The second test catches Unity objects that are destroyed but not yet null, whose bool
		// conversion is false.
		if (other == null || !other)
		{
			return;
		}

        if (other == Services.Player)
        {
            AudioSource.PlayClipAtPoint(pickUpSound, Vector3.zero);

			// Unlike the body double, each pickup adds a new effect component rather than
			// refreshing an existing one.
			other.AddComponent<SlowMoEffectScript>();

			// The pickup is removed from the controller, then score and multiplier are added,
			// before the deferred Destroy.
			GameObject.Find ("EntityController").GetComponent<EntityControllerScript>().RemoveEntity (this.gameObject);
			GameObject.Find("ScoreTracker").GetComponent<ScoreTrackerScript>().AddScore(10);
			GameObject.Find("MultiplierTracker").GetComponent<MultiplierTrackerScript>().AddMultiplier(1);
			
			Destroy (this.gameObject);

            ISocial social = GameObject.Find("SocialManager").GetComponent<SocialManager>().Active;
            
			// Amazon devices use literal achievement ids; all others use the Google Play
			// constants.
			IAchievementBinary slowMoAchievement = SystemInfo.deviceModel.ToLower().Contains("amazon") ? 
				social.GetBinaryAchievement("sizedoesmatter_achievements_slowmo") :
				social.GetBinaryAchievement(Constants.Social.GooglePlay.Achievements.SlowMoId);
            
			slowMoAchievement.Unlock();

			// Sigh.
			IAchievementIncremental pickupAchievement = SystemInfo.deviceModel.ToLower().Contains("amazon") ?
				social.GetIncrementalAchievement("sizedoesmatter_achievements_pickup") :
				social.GetIncrementalAchievement(Constants.Social.GooglePlay.Achievements.PickupId);
            
			// Each pickup adds one step to three incremental achievements.
			pickupAchievement.AddProgress(1);
			
			// Sigh. Sigh.
			IAchievementIncremental collectorAchievement = SystemInfo.deviceModel.ToLower().Contains("amazon") ?
				social.GetIncrementalAchievement("sizedoesmatter_achievements_collector") :
				social.GetIncrementalAchievement(Constants.Social.GooglePlay.Achievements.CollectorId);
            
			collectorAchievement.AddProgress(1);

			// Sigh. Sigh. Sigh.
			IAchievementIncremental hoarderAchievement = SystemInfo.deviceModel.ToLower().Contains("amazon") ?
				social.GetIncrementalAchievement("sizedoesmatter_achievements_hoarder") :
				social.GetIncrementalAchievement(Constants.Social.GooglePlay.Achievements.HoarderId);
            
			hoarderAchievement.AddProgress(1);
        }
    }
    
    #endregion
}
