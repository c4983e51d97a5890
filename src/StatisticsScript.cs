/*
 * Keeps the finished run's level and results on a persistent object named Statistics, which the
 * reporting and share scripts read. Load stores the results, plays the level's song through
 * MenuMusic, decides whether to show the rating prompt, appends the score to the level's local
 * highscore table and starts a sync.
 */
using UnityEngine;
public sealed class StatisticsScript : MonoBehaviour
{
  public LevelInfo levelInfo;
  public long score = 1234567890;
  public int layersCompleted = 3;
  public int finalLayerPerfect = 67;
  public int maxMultiplier = 42;

  void Awake()
  {
    base.name = "Statistics";
    DontDestroyOnLoad(base.gameObject);
  }

  public void Load(LevelInfo levelInfo, long score, int layersCompleted, int finalLayerPerfect, int maxMultiplier)
  {
    this.levelInfo = levelInfo;
    this.score = score;
    this.layersCompleted = layersCompleted;
    this.finalLayerPerfect = finalLayerPerfect;
    this.maxMultiplier = maxMultiplier;

    var music = GameObject.Find("Camera").GetComponent<MenuMusic>();

    music.Play(levelInfo.song);

    var uniRate = GameObject.Find("UniRateManager").GetComponent<UniRate>();

    // Special case if the first time playing, then always show prompt for levelrate.
    if (!PlayerPrefs.HasKey("UniRateFirstPlay"))
    {
      uniRate.PromptIfNetworkAvailable();
      PlayerPrefs.SetInt("UniRateFirstPlay", 1);
    }
    else if (!uniRate.ratedAnyVersion)
    {
      // Once a first play is recorded, each Load for a player who has not rated adds one event;
      // the prompt shows at 5 events, or at 20 after a decline, and the count restarts. Example:
      // count 4 becomes 5, the prompt shows and the count resets to 0.
      uniRate.eventCount++;

      MonoBehaviour.print("Unirate: " + uniRate.eventCount + " out of " + uniRate.eventsUntilPrompt);

      if (!uniRate.declinedAnyVersion)
      {
        if (uniRate.eventCount >= 5)
        {
          uniRate.PromptIfNetworkAvailable();
          uniRate.eventCount = 0;
        }
      }
      else
      {
        if (uniRate.eventCount >= 20)
        {
          uniRate.PromptIfNetworkAvailable();
          uniRate.eventCount = 0;
        }
      }
    }

    var social = GameObject.Find("SocialManager").GetComponent<SocialManager>().Active;
    // The level's local table, read by the level select's top scores.
    var table = Util.LoadHighscoreTableFromStorage(levelInfo.Hash);
    table.Add(new Highscore(social.LocalUser.Name, score));
    Util.SaveHighscoreTableToStorage(levelInfo.Hash, table);
    social.Sync((success) => { });
  }
}
