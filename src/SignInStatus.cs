/*
 * Shows the signed-in user's name, passed through Util.FormatName with a limit of 15, and opens
 * the warp while authenticated; otherwise it empties the text and closes the warp. Awake
 * subscribes to authentication changes, Start applies the current state once, and OnDestroy
 * unsubscribes.
 */
using UnityEngine;

public sealed class SignInStatus : MonoBehaviour
{
  public WarpScript warp;

  private ISocial social;
  private TextMesh textMesh;
  private bool isClosed;

  void Awake()
  {
    social = GameObject.Find("SocialManager").GetComponent<SocialManager>().Active;
    textMesh = GetComponent<TextMesh>();
    social.LocalUser.AuthenticatedChanged += HandleAuthenticatedChanged;
  }

  void Start()
  {
    HandleAuthenticatedChanged(social.LocalUser.IsAuthenticated);
  }

  private void OnDestroy()
  {
    social.LocalUser.AuthenticatedChanged -= HandleAuthenticatedChanged;
  }

  private void HandleAuthenticatedChanged(bool isAuthenticated)
  {
    if (isAuthenticated)
    {
      textMesh.text = Util.FormatName(social.LocalUser.Name, 15);
      warp.Open();
    }
    else
    {
      textMesh.text = string.Empty;
      warp.Close();
    }
  }
}
