/*
 * Tracks, per leaderboard ID, which user holds the top entry, marks leaderboards whose top user
 * changed as having a new king, and persists both sets through PlayerPrefsManager as base64
 * strings. Awake restores the cache, Start subscribes to every leaderboard's Changed event, and
 * HandleLeaderboardChanged raises KingChanged when the first entry's user differs from the stored
 * one. The constructor's KingChanged handler records the new-king flag, the Start handler grants
 * achievements, and ClearNewKings empties the flags. State is saved on disable, pause and quit.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

public sealed class KingManager : MonoBehaviour
{
  /// <summary>
  /// Leaderboard ID to the user ID of its top entry.
  /// </summary>
  private readonly IDictionary<string, string> kings;
  /// <summary>
  /// Leaderboard IDs whose king changed since the flags were last cleared; HasNewKing is true while
  /// any remain.
  /// </summary>
  private readonly HashSet<string> newKings;
  private PlayerPrefsManager playerPrefsManager;
  private ISocial social;

  public event Action<string, string, string> KingChanged;
  public event Action<bool> NewKingChanged;

  public bool HasNewKing
  {
    get
    {
      return newKings.Any();
    }
  }

  public KingManager()
    : base()
  {
    kings = new Dictionary<string, string>();
    newKings = new HashSet<string>();

    // Setup default event handlers.
    this.KingChanged += (leaderboardId, kingId, previousKingId) =>
       {
         // Both events are raised without null checks, so these constructor subscriptions keep
         // them non-null; every king change, including a first king, flags its leaderboard and
         // raises NewKingChanged(true).
         newKings.Add(leaderboardId);
         NewKingChanged(true);
       };

    this.NewKingChanged += (isNewKing) => { };
  }

  void Awake()
  {
    DontDestroyOnLoad(base.gameObject);
    base.name = "KingManager";

    // Restore reads through playerPrefsManager, so it must be found before Restore runs.
    playerPrefsManager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
    social = GameObject.Find("SocialManager").GetComponent<SocialManager>().Active;

    Restore();
  }

  void Start()
  {
    foreach (var leaderboard in social.Leaderboards)
    {
      leaderboard.Changed += this.HandleLeaderboardChanged;
    }

    this.KingChanged += (leaderboardId, kingId, previousKingId) =>
        {
          // Grants the steal achievements only when the signed-in local user takes the crown from
          // another named user; a first king arrives with previousKingId null and never counts.
          // Example: stored king a, local user b reaches the top, the handler gets (id, b, a) and
          // unlocks crownstealer and adds one to kingslayer and kingslaughter.
          if (social.LocalUser.IsAuthenticated && social.LocalUser.Id == kingId && social.LocalUser.Id != previousKingId && previousKingId != string.Empty && previousKingId != null)
          {
            IAchievementBinary crownStealer;

            // Devices whose model contains amazon use the Amazon ID set and others the Google Play
            // IDs; SocialManager registers these same IDs.
            if (SystemInfo.deviceModel.ToLower().Contains("amazon"))
              crownStealer = social.GetBinaryAchievement("sizedoesmatter_achievements_crownstealer");

            else
              crownStealer = social.GetBinaryAchievement("CgkIp9fv-JIaEAIQCw");

            crownStealer.Unlock();

            IAchievementIncremental kingSlayer;
            IAchievementIncremental kingSlaughter;

            if (SystemInfo.deviceModel.ToLower().Contains("amazon"))
            {
              kingSlayer = social.GetIncrementalAchievement("sizedoesmatter_achievements_kingslayer");
              kingSlaughter = social.GetIncrementalAchievement("sizedoesmatter_achievements_kingslaughter");
            }

            else
            {
              kingSlayer = social.GetIncrementalAchievement("CgkIp9fv-JIaEAIQDA");
              kingSlaughter = social.GetIncrementalAchievement("CgkIp9fv-JIaEAIQDQ");
            }

            kingSlayer.AddProgress(1);
            kingSlaughter.AddProgress(1);
          }
        };
  }

  /// <summary>
  /// Storing on disable, pause and quit keeps kings and flags across restarts.
  /// </summary>
  private void OnDisable()
  {
    Store();
  }

  private void OnApplicationPause()
  {
    Store();
  }

  private void OnApplicationQuit()
  {
    Store();
  }

  /// <summary>
  /// Handles the leaderboard changed and updates the king if there is a new one.
  /// </summary>
  private void HandleLeaderboardChanged(ILeaderboard leaderboard)
  {
    var entries = leaderboard.GetEntries();

    // Happens when the leaderboard is not up to date, this is to counter a bug.
    if (entries == null)
    {
      return;
    }

    // Remove entries with unset players
    entries = entries.Where(x => x.UserId != null).ToList();

    // King changed.
    string currentKingUserId;
    // With a stored king, only a differing first entry counts, and an empty filtered list keeps
    // the old king. Example: stored a, entries [b, a] stores b and raises KingChanged(id, b, a).
    if (kings.TryGetValue(leaderboard.Id, out currentKingUserId))
    {
      if (entries.Count > 0)
      {
        var kingUserId = entries[0].UserId;
        if (kingUserId != currentKingUserId)
        {
          kings[leaderboard.Id] = kingUserId;
          KingChanged(leaderboard.Id, kingUserId, currentKingUserId);
        }
      }
    }
    else if (entries.Any())
    {
      // New king appeared.
      var kingUserId = entries.First().UserId;
      kings[leaderboard.Id] = kingUserId;
      // A null previous king marks a first sighting, which the achievement handler ignores.
      KingChanged(leaderboard.Id, kingUserId, null);
    }
  }

  public string GetKingId(string leaderboardId)
  {
    // Returns null for a leaderboard never seen.
    string kingId = null;
    kings.TryGetValue(leaderboardId, out kingId);
    return kingId;
  }

  public bool GetNewKing(string leaderboardId)
  {
    return newKings.Contains(leaderboardId);
  }

  public void ClearNewKings()
  {
    newKings.Clear();
    NewKingChanged(false);
    // Stores right away so the cleared flags persist.
    Store();
  }

  public void Restore()
  {
    // Restore current kings.
    if (playerPrefsManager.HasKey("KingsCache"))
    {
      // Values are base64 text of Util's serialized bytes, the inverse of Store; restored entries
      // are merged into kings, overwriting keys already present.
      var encoded = Convert.FromBase64String(playerPrefsManager.GetString("KingsCache"));
      foreach (var item in Util.DeserializeDictionaryStringString(encoded))
      {
        kings[item.Key] = item.Value;
      }
    }

    // Restore new kings.
    if (playerPrefsManager.HasKey("NewKingsCache"))
    {
      var encoded = Convert.FromBase64String(playerPrefsManager.GetString("NewKingsCache"));
      foreach (var item in Util.DeserializeHashSetString(encoded))
      {
        newKings.Add(item);
      }
    }
  }

  /// <summary>
  /// Serializes both collections, base64-encodes them into two keys and asks PlayerPrefsManager to
  /// save at once.
  /// </summary>
  public void Store()
  {
    // Store current kings.
    var encoded = Util.Serialize(kings);
    playerPrefsManager.SetString("KingsCache", Convert.ToBase64String(encoded));

    // Store new kings.
    encoded = Util.Serialize(newKings);
    playerPrefsManager.SetString("NewKingsCache", Convert.ToBase64String(encoded));

    playerPrefsManager.SaveNow();
  }
}
