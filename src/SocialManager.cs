/*
 * Chooses the social backend at startup, Amazon on devices whose model contains amazon and Google
 * Play elsewhere, registers leaderboards and achievements on it, and exposes it through Active.
 * The object is renamed SocialManager and kept across scenes, which is how other scripts find it
 * with GameObject.Find. Update counts down and syncs and stores the backend every timeBetweenSyncs
 * seconds outside GameScene, and pause and quit store it as well.
 */
using UnityEngine;

public sealed class SocialManager : MonoBehaviour
{
  /// <summary>
  /// Seconds between background syncs.
  /// </summary>
  public int timeBetweenSyncs = 60;
  public bool debugLogging;

  private ISocial social;
  /// <summary>
  /// Countdown to the next sync; it stays at or below zero while a sync is held back.
  /// </summary>
  private float timeTillSync;

  public ISocial Active
  {
    get
    {
      return social;
    }
  }

  private void Awake()
  {
    if (SystemInfo.deviceModel.ToLower().Contains("amazon"))
    {
      var amazonSocial = new AmazonSocial ();

      // Each level in the pack gets its leaderboard and up to three binary achievements, with
      // blank IDs skipped; with no LevelPack object only the global achievements below are
      // registered.
      var levelPackGameObject = GameObject.Find ("LevelPack");
      if (levelPackGameObject != null) {
        var levelPack = levelPackGameObject.GetComponent<LevelPackProvider> ().levelPack;
        foreach (var levelInfo in levelPack.levels) {
          amazonSocial.RegisterLeaderboard (levelInfo.amazonLeaderboardId);

          if (levelInfo.amazonAchievement1Id != string.Empty)
            amazonSocial.RegisterBinaryAchievement (levelInfo.amazonAchievement1Id);
          if (levelInfo.amazonAchievement2Id != string.Empty)
            amazonSocial.RegisterBinaryAchievement (levelInfo.amazonAchievement2Id);
          if (levelInfo.amazonAchievement3Id != string.Empty)
            amazonSocial.RegisterBinaryAchievement (levelInfo.amazonAchievement3Id);
        }
      }
      
      // Amazon incremental achievements take their total step counts from Constants; KingManager
      // later requests crownstealer, kingslayer and kingslaughter by these same IDs.
      amazonSocial.RegisterIncrementalAchievement("sizedoesmatter_achievements_enjoy",Constants.Social.AmazonGameCircle.Achievements.EnjoyTotalSteps);
      amazonSocial.RegisterIncrementalAchievement("sizedoesmatter_achievements_persistent", Constants.Social.AmazonGameCircle.Achievements.PersistentTotalSteps);
      amazonSocial.RegisterIncrementalAchievement("sizedoesmatter_achievements_numberonefan", Constants.Social.AmazonGameCircle.Achievements.NumberOneFanTotalSteps);
      amazonSocial.RegisterIncrementalAchievement("sizedoesmatter_achievements_addict", Constants.Social.AmazonGameCircle.Achievements.AddictTotalSteps);

      amazonSocial.RegisterBinaryAchievement("sizedoesmatter_achievements_bodydouble");
      amazonSocial.RegisterBinaryAchievement("sizedoesmatter_achievements_slowmo");
      amazonSocial.RegisterIncrementalAchievement("sizedoesmatter_achievements_pickup", Constants.Social.AmazonGameCircle.Achievements.PickupTotalSteps);
      amazonSocial.RegisterIncrementalAchievement("sizedoesmatter_achievements_collector", Constants.Social.AmazonGameCircle.Achievements.CollectorTotalSteps);
      amazonSocial.RegisterIncrementalAchievement("sizedoesmatter_achievements_hoarder", Constants.Social.AmazonGameCircle.Achievements.HoarderTotalSteps);
      amazonSocial.RegisterBinaryAchievement("sizedoesmatter_achievements_crownstealer");
      amazonSocial.RegisterIncrementalAchievement("sizedoesmatter_achievements_kingslayer", Constants.Social.AmazonGameCircle.Achievements.KingslayerTotalSteps);
      amazonSocial.RegisterIncrementalAchievement("sizedoesmatter_achievements_kingslaughter", Constants.Social.AmazonGameCircle.Achievements.KingslaughterTotalSteps);
      amazonSocial.RegisterBinaryAchievement("sizedoesmatter_achievements_doessizematter");
      amazonSocial.RegisterBinaryAchievement("sizedoesmatter_achievements_wreckingball");
      amazonSocial.RegisterBinaryAchievement("sizedoesmatter_achievements_trackmaster");
      
      social = amazonSocial;
    }
    else
    {
      var googleplaySocial = new GooglePlaySocial("YOUR_GOOGLE_PLAY_APP_ID");

      // Enable logging.
      PlayGameServices.enableDebugLog(debugLogging);

      // Setup toast notification placement.
      PlayGameServices.setAchievementToastSettings(GPGToastPlacement.BOTTOM, 0);

     // Same per-level registration as the Amazon branch, with the leaderboard registered after the
     // achievements.
     var levelPackGameObject = GameObject.Find("LevelPack");
      if (levelPackGameObject != null)
      {
        var levelPack = levelPackGameObject.GetComponent<LevelPackProvider>().levelPack;
        // Set up all leaderboards, currently pre-baked.
        foreach (var levelInfo in levelPack.levels)
        {
          if (levelInfo.googlePlayAchievementId != string.Empty)
            googleplaySocial.RegisterBinaryAchievement(levelInfo.googlePlayAchievementId);

          if (levelInfo.googlePlayAchievement2Id != string.Empty)
            googleplaySocial.RegisterBinaryAchievement(levelInfo.googlePlayAchievement2Id);
           
          if (levelInfo.googlePlayAchievement3Id != string.Empty)
            googleplaySocial.RegisterBinaryAchievement(levelInfo.googlePlayAchievement3Id);

          googleplaySocial.RegisterLeaderboard(levelInfo.googlePlayleaderboardId);
        }
      }

      // Google Play incremental achievements are registered without step totals; the IDs
      // KingManager uses for its king achievements are registered here too.
      googleplaySocial.RegisterIncrementalAchievement("CgkIp9fv-JIaEAIQBw"); 
      googleplaySocial.RegisterIncrementalAchievement("CgkIp9fv-JIaEAIQCA");
      googleplaySocial.RegisterIncrementalAchievement("CgkIp9fv-JIaEAIQCQ");
      googleplaySocial.RegisterIncrementalAchievement("CgkIp9fv-JIaEAIQCg");
      googleplaySocial.RegisterBinaryAchievement("CgkIp9fv-JIaEAIQAg");
      googleplaySocial.RegisterBinaryAchievement("CgkIp9fv-JIaEAIQAw");
      googleplaySocial.RegisterIncrementalAchievement("CgkIp9fv-JIaEAIQBA");
      googleplaySocial.RegisterIncrementalAchievement("CgkIp9fv-JIaEAIQBQ");
      googleplaySocial.RegisterIncrementalAchievement("CgkIp9fv-JIaEAIQBg");
      googleplaySocial.RegisterBinaryAchievement("CgkIp9fv-JIaEAIQCw");
      googleplaySocial.RegisterIncrementalAchievement("CgkIp9fv-JIaEAIQDA");
      googleplaySocial.RegisterIncrementalAchievement("CgkIp9fv-JIaEAIQDQ");
      googleplaySocial.RegisterBinaryAchievement("CgkIp9fv-JIaEAIQDg");
      googleplaySocial.RegisterBinaryAchievement("CgkIp9fv-JIaEAIQDw");
      googleplaySocial.RegisterBinaryAchievement("CgkIp9fv-JIaEAIQEA");

      social = googleplaySocial;
    }

    base.name = "SocialManager";
    DontDestroyOnLoad(base.gameObject);
  }

  private void Start()
  {
    // The first sync waits a full interval after Start.
    timeTillSync = timeBetweenSyncs;
  }

// Update is called once per frame
  private void Update()
  {
    timeTillSync -= Time.deltaTime;

    if (timeTillSync <= 0)
    {
      // While GameScene is loaded the sync is held back without resetting the timer, so it runs on
      // the first frame in another scene. Example: interval 60, the timer passes zero in GameScene
      // and keeps falling, then the next frame elsewhere syncs and resets it to 60.
      if (Application.loadedLevelName == "GameScene")
      {
        return;
      }

      // The sync result is ignored, and Store follows so the backend's state is saved each
      // interval.
      social.Sync((isSuccess) => { });
      social.Store();
      timeTillSync = timeBetweenSyncs;
    }
  }

  private void OnApplicationPause(bool isLeaving)
  {
    // The guard covers a backend that was never assigned.
    if(social != null)
      social.Store();
  }

  private void OnApplicationQuit()
  {
    if(social != null)
      social.Store();
  }
}
