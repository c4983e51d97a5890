using System;

/// <summary>
/// Authentication state is read from the plugin on each access rather than cached.
/// </summary>
public sealed class GooglePlayLocalUser : ISDMLocalUser, IUser
{
    private readonly GPGManagerAdaptor adaptor;

    public GooglePlayLocalUser(GPGManagerAdaptor adaptor)
    {
        this.adaptor = adaptor;

        // Dummy event handler just so we don't need the check in handlers.
        AuthenticatedChanged += (bool isAuthenticatedSnapshot) => { };

        // Note that we rely on the handler to set the value, because in case of an automatic sign in,
        // the user is authenticated, but not through our adaptor request.
        GPGManager.authenticationSucceededEvent += (string message) => { AuthenticatedChanged(true); };
        GPGManager.authenticationFailedEvent += (string error) => { AuthenticatedChanged(false); };
    }

    public event Action<bool> AuthenticatedChanged;

    public string Id { get { return this.IsAuthenticated ? PlayGameServices.getLocalPlayerInfo().playerId : string.Empty; } }
    public string Name { get { return this.IsAuthenticated ? PlayGameServices.getLocalPlayerInfo().name : "You"; } }

    public bool IsAuthenticated { get { return PlayGameServices.isSignedIn(); } }
    
    public void Authenticate(Action<bool> callback)
    {
        if (this.IsAuthenticated)
        {
            callback(true);
        }
        else
        {
            Action<bool> handler =
            (bool isSuccess) =>
            {
                if (isSuccess)
                {
                    // AuthenticatedChanged(true) can fire twice for one adaptor sign-in: once here
                    // and once from the plugin event subscription above.
                    AuthenticatedChanged(true);
                }

                callback(isSuccess);
            };

            this.adaptor.Authenticate(handler);
        }
    }

    public void SignOut(Action<bool> callback)
    {
        if (this.IsAuthenticated)
        {
            Action handler =
            () =>
            {
                AuthenticatedChanged(false);
                callback(true);
            };

            this.adaptor.SignOut(handler);
        }
        else
        {
            // Signing out while not signed in reports success without calling the plugin or
            // raising AuthenticatedChanged.
            callback(true);
        }
    }
}
