using UnityEngine;
using System;

/// <summary>
/// Shows the sign-in button only while no user is authenticated.
/// </summary>
public sealed class SignInButton : MonoBehaviour
{
  public MeshButtonScript meshButton;
  public WarpScript warp;

  private ISocial social;
  private bool isClosed;

  private bool CanSignIn
  {
    get
    {
      return !social.LocalUser.IsAuthenticated;
    }
  }

  private void Awake()
  {
    social = GameObject.Find("SocialManager").GetComponent<SocialManager>().Active;
    social.LocalUser.AuthenticatedChanged += HandleAuthenticatedChanged;
    meshButton.Activated += HandleActivated;
  }

  private void Start()
  {
    // Syncs the button with the current state, since no change event may arrive.
    HandleAuthenticatedChanged(social.LocalUser.IsAuthenticated);
  }

  private void OnDestroy()
  {
    social.LocalUser.AuthenticatedChanged -= HandleAuthenticatedChanged;
    meshButton.Activated -= HandleActivated;
  }

  private void HandleActivated()
  {
    if (CanSignIn)
    {
      // The button hides during the attempt so it cannot be pressed twice.
      warp.Close();

      // It sometimes happens that Google Play's sign in popup
      // will fail to work and return false for every new attempt 
      // for the while that the application is open. This is
      // handled by trying to sign in just once if the first
      // attempt fails.
      var fresh = true;
      // Using the same method for the callback as 
      // for the user wanting to sign in is a hack
      // to counter a ridiculous bug!
      Action<bool> callback = (isSuccess) =>
        {
          // Only the first callback reopens the button; later callbacks from repeated attempts are
          // ignored.
          if (fresh)
          {
            fresh = false;
            // Reopens only if the attempt failed and the user is still signed out.
            if (!isSuccess && CanSignIn)
            {
              warp.Open();
            }
          }
        };

      social.LocalUser.Authenticate(callback);
    }
  }

  private void HandleAuthenticatedChanged(bool isAuthenticated)
  {
    if (CanSignIn)
    {
      warp.Open();
    }
    else
    {
      warp.Close();
    }
  }
}
