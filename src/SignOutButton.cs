/*
 * Shows a sign-out button only while the local user is authenticated, no sign-out is in progress
 * and the device model does not contain amazon. Pressing it closes the warp and calls SignOut; the
 * callback reopens the warp only if the user is still authenticated afterwards.
 */
using System;
using UnityEngine;

public sealed class SignOutButton : MonoBehaviour
{
  public MeshButtonScript meshButton;
  public WarpScript warp;

  private ISocial social;
  private bool isWorking;

  private bool CanSignOut
  {
    get
    {

        if(SystemInfo.deviceModel.ToLower().Contains("amazon"))
        return false;

      return social.LocalUser.IsAuthenticated && !isWorking;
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
    isWorking = false;

    HandleAuthenticatedChanged(social.LocalUser.IsAuthenticated);
  }

  private void OnDestroy()
  {
    social.LocalUser.AuthenticatedChanged -= HandleAuthenticatedChanged;
    meshButton.Activated -= HandleActivated;
  }

  private void HandleActivated()
  {
    if (CanSignOut)
    {
      warp.Close();
      // Blocks repeated presses and keeps the warp shut until the callback clears it.
      isWorking = true;

      Action<bool> callback = (isSuccess) =>
      {
        isWorking = false;

        if (CanSignOut)
        {
          warp.Open();
        }
      };

      social.LocalUser.SignOut(callback);
    }
  }

  private void HandleAuthenticatedChanged(bool isAuthenticated)
  {
    if (CanSignOut)
    {
      warp.Open();
    }
    else
    {
      warp.Close();
    }
  }
}
