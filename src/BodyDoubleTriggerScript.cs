/*
 * A body double pickup that travels along one playfield lane. Load copies timing from the def and
 * flips its lane index. Start parents and scales the object and sets up a 1D trigger collider, and
 * each Update syncs the collider and transform to the entity position. When the player scores
 * against it, it adds the effect or refreshes an existing one, plays a sound, leaves the entity
 * controller and destroys itself, then updates achievements. The achievement ids are chosen by
 * whether the device model contains "amazon".
 */
using System;

using UnityEngine;

public sealed class BodyDoubleTriggerScript : BaseEntity
{
    public AudioClip pickUpSound;
    public int center;

    private GameObject bodyDoubleObject;
	private Collider1D collider1d;

	#region MonoBehaviour
	
	public override void Awake()
	{
        base.Awake();
		
		this.center = 0;
	}
    
    public void Load(BodyDoubleTriggerDef def)
    {
        Load (def.time, def.speed, def.type);
        
        // The lane index is counted from the other end of the grid. With GridHeight 5, a def
        // center of 0 becomes lane 4.
        center = GameScript.GridHeight - def.center - 1;
    }
    
    public void Start()
    {
        float boxScale = Services.PlayfieldScript.BoxScale;
        
        transform.parent = Services.Playfield.transform;
        transform.localScale = new Vector3(boxScale, boxScale, boxScale);

		this.collider1d = this.gameObject.GetComponent<Collider1D>();

		this.collider1d.Width = boxScale;
		// This starting value only lasts until the first Update, which writes the real position.
		this.collider1d.Position = 1000f;
		this.collider1d.State = CollisionState.Incoming;
		this.collider1d.isTrigger = true;
    }

    public override void Update()
	{	
		base.Update();

		// The collider follows the entity position every frame so scoring is detected along the
		// track.
		this.collider1d.Position = Position;

        transform.localPosition = Services.PlayfieldScript.LanePosition(center, position);
	}

	public override void OnScore(GameObject other)
    {
		if (other == Services.Player)
        {
        	BodyDoubleEffectScript script = Services.Player.GetComponent<BodyDoubleEffectScript>();

        	// No effect on the player yet means a fresh one is added through the player script;
        	// otherwise the running one is refreshed to extend its stay.
        	if (script == null)
        	{
        		Services.PlayerScript.AddBodyDouble();
			}
        	else 
        	{
        		script.Refresh();
			}
        	
        	AudioSource.PlayClipAtPoint(pickUpSound, Vector3.zero);        	

			// The pickup is removed from the controller before Destroy, and Unity defers Destroy
			// to the end of the frame, so the achievement code below still runs.
			GameObject.Find ("EntityController").GetComponent<EntityControllerScript>().RemoveEntity (this.gameObject);
			Destroy (this.gameObject);

            ISocial social = GameObject.Find("SocialManager").GetComponent<SocialManager>().Active;
            
			// Amazon devices use literal achievement ids; all others use the Google Play
			// constants.
			IAchievementBinary bodyDoubleAchievement = SystemInfo.deviceModel.ToLower().Contains("amazon") ? 
				social.GetBinaryAchievement("sizedoesmatter_achievements_bodydouble") :
				social.GetBinaryAchievement(Constants.Social.GooglePlay.Achievements.BodyDoubleId);
            
			bodyDoubleAchievement.Unlock();
            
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
