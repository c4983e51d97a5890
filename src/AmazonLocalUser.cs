using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Local player on GameCircle. Authentication state is read from Unity's Social.localUser.
/// </summary>
public sealed class AmazonLocalUser : ISDMLocalUser, IUser
{

    #region ILocalUser

    public event Action<bool> AuthenticatedChanged;

    #endregion

    public AmazonLocalUser()
    {
        AuthenticatedChanged += isAuthenticatedSnapshot =>
        {
            Debug.Log("Auth changed " + isAuthenticatedSnapshot);
        };

        AGSPlayerClient.OnSignedInStateChangedEvent += signedIn =>
        {
            // Fired when the player has logged in or logged out.
        };
    }

    public string Id
    {
        get
        {
            if (IsAuthenticated)
            {
                // The alias, the key AmazonLeaderboard and AmazonSocial give players' scores.
                return AGSSocialLocalUser.player.alias;
            }
            else
            {
                // Empty while signed out; the pending score is keyed under it until sign-in.
                return string.Empty;
            }
        }
    }

    public string Name
    {
        get
        {
            if (IsAuthenticated)
            {
                return AGSSocialLocalUser.player.alias;
            }
            else
            {
                // Placeholder name while signed out.
                return "Player";
            }
        }
    }

    public bool IsAuthenticated
    {
        get
        {
            return Social.localUser.authenticated;
        }
    }

    public void Authenticate(Action<bool> callback)
    {
        // Fails fast when offline without raising AuthenticatedChanged.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            callback(false);
            return;
        }

        if (Social.localUser.authenticated)
        {
            Debug.Log("Tried to auth but user is already authed");
            callback(true);
            return;
        }

        // The handler is removed once the call has answered, so a later call does not answer it.
        Action<AGSRequestPlayerResponse> handler = null;
        handler = delegate(AGSRequestPlayerResponse response)
        {
            AGSPlayerClient.RequestLocalPlayerCompleted -= handler;
            if (response.IsError())
            {
                // Got error back on getting player, so assume auth is false
                AuthenticatedChanged(false);
                callback(false);
            }
            else
            {
                AuthenticatedChanged(true);
                callback(true);
            }
        };
        AGSPlayerClient.RequestLocalPlayerCompleted += handler;

        Action<bool> authCallback = isSuccess =>
        {
            if (isSuccess)
            {
                // Success is reported only after the player record loads, so Id and Name are
                // available to subscribers.
                GameCircleSocial.Instance.RequestLocalPlayer(s => {});
            }
            else
            {
                AGSPlayerClient.RequestLocalPlayerCompleted -= handler;
                callback(false);
            }
        };
        Social.localUser.Authenticate(authCallback);
    }

    public void SignOut(Action<bool> callback)
    {
        if (IsAuthenticated)
        {
            Action signoutCallback = () => {
                AuthenticatedChanged(false);
                callback(true);
            };
            callback(false);
        }
        else
        {
            callback(true);
        }
    }
}
