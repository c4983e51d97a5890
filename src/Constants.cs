/// <summary>
/// Holds compile-time values shared across the game: object identifiers, scene names, particle
/// ranges, stored-setting keys and achievement identifiers for each service. Every member is a
/// const, so the compiler copies each value into the code that uses it; the class holds no state
/// and needs no initialising. Values are grouped by purpose, and the nested static classes under
/// Social keep each service's achievement identifiers apart. Several members share one string
/// value, so code that looks something up by these strings cannot tell those members apart.
/// </summary>
public static class Constants
{
    /// <summary>
    /// Identifiers of single-instance gameobjects throughout the game.
    /// </summary>
    public const string KissmetricsManagerId = "KissmetricsManager";
    public const string LeaderboardSettingsId = "LeaderboardSettings";
    public const string PlayerPrefsManagerId = "PlayerPrefsManager";
    public const string SocialManagerId = "SocialManager";
    public const string GameId = "Game";
    /// <summary>
    /// GameCameraId, LevelClearedCameraId and CameraId hold the same string, so changing just one
    /// of them splits names that currently match.
    /// </summary>
    public const string GameCameraId = "Camera";
    public const string GridId = "Grid";
    public const string MenuCameraSettingsId = "MenuCameraSettings";
    public const string MenuId = "Menu";
    public const string MenuSettingsId = "MenuSettings";
    public const string EntityControllerId = "EntityController";
    public const string MusicPlayerId = "MusicPlayer";
    public const string ParticleSystemId = "ParticleSystem";
    public const string ScoreTrackerId = "ScoreTracker";
    public const string MultiplierTrackerId = "MultiplierTracker";
    public const string LevelClearedId = "LevelCleared";
    public const string LevelClearedCameraId = "Camera";
    public const string StatisticsId = "Statistics";
    public const string PauseControllerId = "PauseController";
    public const string PlayfieldId = "Playfield";
    public const string TriggerTextId = "TriggerText";
    public const string TutorialTextId = "TutorialText";
    public const string TutorialId = "Tutorial";
    public const string PlayerId = "Player";
    public const string PlayerObjectsId = "PlayerObjects";
    public const string PlayerAvatarId = "PlayerAvatar";
    public const string PlayerColliderId = "PlayerCollider";
    public const string BodyDoubleId = "BodyDouble";
    public const string BackgroundColorManagerId = "BackgroundColorManager";
    public const string CameraId = "Camera";
    /// <summary>
    /// The string value is not spelled the same as the member name, so use the constant itself
    /// rather than retyping the name from the member.
    /// </summary>
    public const string MultiplierMilestoneManagerId = "MultiplierMilestoneManger";
    public const string MultiplierLostParticleSystemId = "MultiplierLostParticleSystem";
    public const string GateBlockParticleSystemAId = "GateBlockParticleSystemA";
    public const string GateBlockParticleSystemBId = "GateBlockParticleSystemB";
    public const string GateBlockParticleSystemCId = "GateBlockParticleSystemC";
    /// <summary>
    /// LevelClearedHighscoresId and HighscoresId hold the same string, so a lookup with either
    /// finds the same name.
    /// </summary>
    public const string LevelClearedHighscoresId = "Highscores";
    public const string CollisionCheckerId = "CollisionChecker";
    public const string HighscoresId = "Highscores";
    /// <summary>
    /// LockCodeCacheId holds the same string as LockCodeCacheStorageKey further down, but they are
    /// separate constants, so changing one leaves the other as it is.
    /// </summary>
    public const string LockCodeCacheId = "LockCodeCache";
    public const string LevelPackId = "LevelPack";
    public const string LeaderboardManagerId = "LeaderboardManager";
    public const string AchievementManagerId = "AchievementManager";
    public const string UserProfileManagerId = "UserProfileManager";
    public const string KingManagerId = "KingManager";
    public const string MultiLanguageProviderId = "MultiLanguageProvider";
    public const string SharerManagerId = "SharerManager";
    
    /// <summary>
    /// Scenes that can be loaded without errors.
    /// </summary>
    public const string SceneBoot = "BootScene";
    public const string SceneSplash = "SplashScene";
    public const string SceneHome = "HomeScene";
    public const string SceneLevelPack = "LevelPackScene";
    public const string SceneStreamedLevelPack = "StreamedLevelPackScene";
    public const string SceneGame = "GameScene";
    /// <summary>
    /// Each streamed scene has its own string, distinct from its non-streamed counterpart:
    /// SceneGame and SceneGameStreamed are different values, as are SceneLevelPack and
    /// SceneStreamedLevelPack.
    /// </summary>
    public const string SceneGameStreamed = "StreamedGameScene";
    public const string SceneLevelCleared = "LevelClearedScene";
    public const string SceneHighscore = "HighscoreScene";
    public const string SceneTutorial = "TutorialScene";
    public const string SceneDemo = "DemoScene";
    public const string SceneAuthenticate = "AuthenticateScene";
    public const string SceneAuthenticateWarning = "AuthenticateWarningScene";
    public const string SceneStatistics = "StatisticsScene";
    public const string SceneLeaderboardStatistics = "LeaderboardStatisticsScene";
    public const string SceneEntryStatistics = "EntryStatisticsScene";
    public const string SceneLevelUnlock = "LevelUnlockScene";
    public const string SceneMenuEntry = "MenuEntryScene";
    public const string SceneCredits = "CreditsScene";
    public const string SceneTapControls = "TapControlsScene";
    
    /// <summary>
    /// Particles settings.
    /// </summary>
    public const float ParticleMinSize = 2.0f;
    /// <summary>
    /// The minimums and maximums pair up for size, speed and lifetime (2 to 4, 128 to 160, 0.2 to
    /// 0.4); keep each minimum below its maximum when changing them.
    /// </summary>
    public const float ParticleMaxSize = 4.0f;
    public const float ParticleMinSpeed = 128.0f;
    public const float particleMaxSpeed = 160.0f;
    public const float ParticleMinLifetime = 0.2f;
    public const float ParticleMaxLifetime = 0.4f;
    
    /// <summary>
    /// PlayerPrefs keys.
    /// </summary>
    public const string LockCodeCacheStorageKey = "LockCodeCache";
    
    public const string GameAppCode = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
    /// <summary>
    /// The keys below are plain strings, and a saved value is only found again under the exact same
    /// string, so renaming a key leaves earlier data unread.
    /// </summary>
    public const string HasLaunchedKey = "HasLaunched";
    public const string FirstLaunchTimestampKey = "FirstLaunchTimestamp";
    public const string TutorialCompletedKey = "TutorialCompleted";
    public const string ControlSchemeKey = "ControlScheme";
    /// <summary>
    /// ControlSchemeSwipe and ControlSchemeTap are two distinct strings, and string equality in C#
    /// is ordinal and case sensitive, so a stored value must match one exactly.
    /// </summary>
    public const string ControlSchemeSwipe = "Swipe";
    public const string ControlSchemeTap = "Tap";
    public const string MultiplierEffectsKey = "MultiplierEffects";
    /// <summary>
    /// Min, Medium and Max are the ordered ints 0, 1 and 2, so a value can be range-checked against
    /// Min and Max and compared by size.
    /// </summary>
    public const int MultiplierEffectsMin = 0;
    public const int MultiplierEffectsMedium = 1;
    public const int MultiplierEffectsMax = 2;
    public const string UserProfilesCacheKey = "UserProfilesCache";
    /// <summary>
    /// KingsCacheKey and NewKingsCacheKey are different strings, so they name two separate stored
    /// entries.
    /// </summary>
    public const string KingsCacheKey = "KingsCache";
    public const string NewKingsCacheKey = "NewKingsCache";
    public const string AchievementUnlocksToSyncKey = "AchievementUnlocksToSync";
    public const string AchievementStepsToSyncKey = "AchievementStepsToSync";
    public const string PurchaseSecret = "YOUR_PURCHASE_SECRET";
    public const string PurchaseTokenKey = "Premium";
    public const string OptOutMetricsKey = "OptOutMetrics";
    public const string SkipIntroKey = "SkipIntro";
    public const string LanguagePreferenceKey = "LanguagePreference";
    public const string SkipAuthenticateKey = "SkipAuthenticate";
    
    /// <summary>
    /// Identifiers at the social services.
    /// </summary>
    public static class Social
    {
        /// <summary>
        /// These identifiers are readable strings, and some of the incremental ones have a matching
        /// TotalSteps count.
        /// </summary>
        public static class AmazonGameCircle
        {
            public static class Achievements
            {
                public const string EnjoyId = "sizedoesmatter_achievements_enjoy";
                public const string PersistentId = "sizedoesmatter_achievements_persistent";
                public const string NumberOneFanId = "sizedoesmatter_achievements_numberonefan";
                public const string AddictId = "sizedoesmatter_achievements_addict";
                /// <summary>
                /// The step counts grow tenfold from one to the next: Enjoy 10, Persistent 100,
                /// NumberOneFan 1000, Addict 10000.
                /// </summary>
                public const int EnjoyTotalSteps = 10;
                public const int PersistentTotalSteps = 100;
                public const int NumberOneFanTotalSteps = 1000;
                public const int AddictTotalSteps = 10000;
                /// <summary>
                /// BodyDouble and SlowMo have no TotalSteps constant, and neither do Crownstealer,
                /// DoesSizeMatter, WreckingBall or SongMaster.
                /// </summary>
                public const string BodyDoubleId = "sizedoesmatter_achievements_bodydouble";
                public const string SlowMoId = "sizedoesmatter_achievements_slowmo";
                public const string PickupId = "sizedoesmatter_achievements_pickup";
                public const string CollectorId = "sizedoesmatter_achievements_collector";
                public const string HoarderId = "sizedoesmatter_achievements_hoarder";
                /// <summary>
                /// Pickup, Collector and Hoarder take 10, 20 and 50 steps.
                /// </summary>
                public const int PickupTotalSteps = 10;
                public const int CollectorTotalSteps = 20;
                public const int HoarderTotalSteps = 50;
                public const string CrownstealerId = "sizedoesmatter_achievements_crownstealer";
                public const string KingslayerId = "sizedoesmatter_achievements_kingslayer";
                public const string KingslaughterId = "sizedoesmatter_achievements_kingslaughter";
                /// <summary>
                /// Kingslayer takes 5 steps and Kingslaughter 10; Crownstealer just above has no
                /// step count.
                /// </summary>
                public const int KingslayerTotalSteps = 5;
                public const int KingslaughterTotalSteps = 10;
                public const string DoesSizeMatterId = "sizedoesmatter_achievements_doessizematter";
                public const string WreckingBallId = "sizedoesmatter_achievements_wreckingball";
                /// <summary>
                /// The last word of this value is not the member name, so searching the code for
                /// the value will not find SongMaster.
                /// </summary>
                public const string SongMasterId = "sizedoesmatter_achievements_trackmaster";
            }
        }
        
        /// <summary>
        /// This class defines the same 15 achievement member names as the Amazon class, but it has
        /// no step counts.
        /// </summary>
        public static class GooglePlay
        {
            public const string AppId = "YOUR_GOOGLE_PLAY_APP_ID";
            
            public static class Achievements
            {
                /// <summary>
                /// These identifiers are opaque strings, and none of them is derived from another
                /// here, so each must be copied exactly.
                /// </summary>
                public const string EnjoyId = "CgkIp9fv-JIaEAIQBw";
                public const string PersistentId = "CgkIp9fv-JIaEAIQCA";
                public const string NumberOneFanId = "CgkIp9fv-JIaEAIQCQ";
                public const string AddictId = "CgkIp9fv-JIaEAIQCg";
                public const string BodyDoubleId = "CgkIp9fv-JIaEAIQAg";
                public const string SlowMoId = "CgkIp9fv-JIaEAIQAw";
                public const string PickupId = "CgkIp9fv-JIaEAIQBA";
                public const string CollectorId = "CgkIp9fv-JIaEAIQBQ";
                public const string HoarderId = "CgkIp9fv-JIaEAIQBg";
                public const string CrownstealerId = "CgkIp9fv-JIaEAIQCw";
                public const string KingslayerId = "CgkIp9fv-JIaEAIQDA";
                public const string KingslaughterId = "CgkIp9fv-JIaEAIQDQ";
                public const string DoesSizeMatterId = "CgkIp9fv-JIaEAIQDg";
                public const string WreckingBallId = "CgkIp9fv-JIaEAIQDw";
                public const string SongMasterId = "CgkIp9fv-JIaEAIQEA";
            }
        }
    }
}
