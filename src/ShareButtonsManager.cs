/*
 * Drives a share panel where the player picks Facebook or Twitter, logs in if needed, then posts
 * the last run's score. Picking a network marks it enabled and shows the login or share button
 * from its session state; LoginActivated starts that network's login, and the plugin events wired
 * in OnEnable move the panel to share or shared. For Facebook, an opened session is reauthorized
 * with publish permission before sharing is offered. A reported post marks that network shared, so
 * picking it again only shows the shared text.
 */
using UnityEngine;

public class ShareButtonsManager : MonoBehaviour
{
  public GameObject facebookButton, twitterButton;
  public GameObject loginButton, shareButton;
  public GameObject statusText;
  /// <summary>
  /// At most one is true after a network is picked and both are false until then, so LoginActivated
  /// and ShareScore do nothing before a pick.
  /// </summary>
  private bool twitterEnabled, facebookEnabled;
  /// <summary>
  /// Set once a post is reported and reset only by Start.
  /// </summary>
  private bool facebookShared, twitterShared;

  private void FacebookActivated()
  {
    if (!facebookShared)
    {
      if (FacebookCombo.isSessionValid())
      {
        shareButton.SetActive(true);
        loginButton.SetActive(false);
        statusText.GetComponent<TextTyperScript>().Play("Share on Facebook?");
      }
      else
      {
        shareButton.SetActive(false);
        loginButton.SetActive(true);
        statusText.GetComponent<TextTyperScript>().Play("Please Login");
      }

      twitterEnabled = false;
      facebookEnabled = true;
    }
    else
    {
      shareButton.SetActive(false);
      loginButton.SetActive(false);
      statusText.GetComponent<TextTyperScript>().Play("Shared on Facebook");
    }

    // Outline renderers highlight the picked network's button; this runs in both branches.
    twitterButton.FindInChildren("Outline").GetComponent<MeshRenderer>().enabled = false;
    facebookButton.FindInChildren("Outline").GetComponent<MeshRenderer>().enabled = true;
  }

  private void Facebook_sessionOpenedEvent()
  {
    var publishPermissions = new string[] { "publish_actions" };
    // reauthorize with the publish permissions needed to post messages
    FacebookCombo.reauthorizeWithPublishPermissions(publishPermissions, FacebookSessionDefaultAudience.Everyone);
  }

  private void Facebook_reauthorizationSucceededEvent()
  {
    shareButton.SetActive(true);
    loginButton.SetActive(false);
    statusText.GetComponent<TextTyperScript>().Play("Share on Facebook?");
  }

  private void Facebook_messagePosted(string error, object result)
  {
    // On a failed post the panel and facebookShared stay unchanged, so sharing can be tried again.
    if (error != null)
      return;
    shareButton.SetActive(false);
    loginButton.SetActive(false);
    statusText.GetComponent<TextTyperScript>().Play("Shared on Facebook");
    facebookShared = true;
  }

  private void Twitter_requestDidFinishEvent(object result)
  {
    // Any finished Twitter request counts as a share; result is not inspected.
    shareButton.SetActive(false);
    loginButton.SetActive(false);
    statusText.GetComponent<TextTyperScript>().Play("Shared on Twitter");
    twitterShared = true;
  }

  private void Twitter_loginSucceededEvent(string text)
  {
    shareButton.SetActive(true);
    loginButton.SetActive(false);
    statusText.GetComponent<TextTyperScript>().Play("Share on Twitter?");
  }

  private void TwitterActivated()
  {
    if (!twitterShared)
    {
      if (TwitterCombo.isLoggedIn())
      {
        shareButton.SetActive(true);
        loginButton.SetActive(false);
        statusText.GetComponent<TextTyperScript>().Play("Share on twitter?");
      }
      else
      {
        shareButton.SetActive(false);
        loginButton.SetActive(true);
        statusText.GetComponent<TextTyperScript>().Play("Please Login");
      }

      twitterEnabled = true;
      facebookEnabled = false;
    }
    else
    {
      shareButton.SetActive(false);
      loginButton.SetActive(false);
      statusText.GetComponent<TextTyperScript>().Play("Shared on Twitter");
    }

    twitterButton.FindInChildren("Outline").GetComponent<MeshRenderer>().enabled = true;
    facebookButton.FindInChildren("Outline").GetComponent<MeshRenderer>().enabled = false;
  }

  private void LoginActivated()
  {
    if (twitterEnabled)
      TwitterCombo.showLoginDialog();
    else if (facebookEnabled)
      FacebookCombo.login();
  }

  // Use this for initialization
  void Start()
  {
    // Resets selection and share flags and hides both buttons so the panel starts on the neutral
    // prompt.
    twitterEnabled = false;
    facebookEnabled = false;
    facebookShared = false;
    twitterShared = false;

    loginButton.SetActive(false);
    shareButton.SetActive(false);
    statusText.GetComponent<TextTyperScript>().Play("Share on social media?");

    TwitterCombo.init("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");

    FacebookCombo.init();

    // Plugin events, unlike these button handlers, are subscribed in OnEnable and removed in
    // OnDisable.
    facebookButton.GetComponent<MeshButtonScript>().Activated += FacebookActivated;
    twitterButton.GetComponent<MeshButtonScript>().Activated += TwitterActivated;
    loginButton.FindInChildren("ButtonBox").GetComponent<MeshButtonScript>().Activated += LoginActivated;
    shareButton.FindInChildren("ButtonBox").GetComponent<MeshButtonScript>().Activated += ShareScore;
  }

  void OnEnable()
  {
    FacebookManager.sessionOpenedEvent += Facebook_sessionOpenedEvent;
    TwitterManager.requestDidFinishEvent += Twitter_requestDidFinishEvent;
    FacebookManager.reauthorizationSucceededEvent += Facebook_reauthorizationSucceededEvent;
    TwitterManager.loginSucceededEvent += Twitter_loginSucceededEvent;
  }

  void OnDisable()
  {
    FacebookManager.sessionOpenedEvent -= Facebook_sessionOpenedEvent;
    TwitterManager.requestDidFinishEvent -= Twitter_requestDidFinishEvent;
    FacebookManager.reauthorizationSucceededEvent -= Facebook_reauthorizationSucceededEvent;
    TwitterManager.loginSucceededEvent -= Twitter_loginSucceededEvent;
  }

  // Update is called once per frame
  void Update()
  {

  }

  private void ShareScore()
  {
    var stats = GameObject.Find("Statistics").GetComponent<StatisticsScript>();

    var score = Util.FormatScore(stats.score);
    var name = stats.levelInfo.Name;
    var artist = stats.levelInfo.Artist;
    var hash = stats.levelInfo.Hash;
    var twitter = stats.levelInfo.Twitter;

    var status = "Just got " + score + " points on " + name + " by " + artist + ". #sizedoesmattergame #" + hash;
    // Adds the artist's handle when the level has one; e.g. score text S, name Song, artist Band,
    // handle band, hash h gives "Just got S points on Song by Band(@band). #sizedoesmattergame
    // #h".
    if (twitter != string.Empty)
    {
      status = "Just got " + score + " points on " + name + " by " + artist + "(@" + twitter + ")" + ". #sizedoesmattergame #" + hash;
    }

    // Twitter success arrives later through Twitter_requestDidFinishEvent, while Facebook passes
    // Facebook_messagePosted as its callback.
    if (twitterEnabled)
    {
      TwitterCombo.postStatusUpdate(status);
      MonoBehaviour.print("Shared on Twitter: " + status);
    }
    else if (facebookEnabled)
      Facebook.instance.postMessage(status, Facebook_messagePosted);
  }
}
