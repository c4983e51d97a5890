/*
 * Offline local user whose sign-in and sign-out always succeed: each sets a flag, raises
 * AuthenticatedChanged and then calls the callback with the new state.
 */
using System;

public sealed class LocalLocalUser : ISDMLocalUser, IUser {
    private bool isAuthenticated;

    public LocalLocalUser() {
        isAuthenticated = false;
        // The empty handler lets the event be raised without a null check.
        AuthenticatedChanged += isAuthenticatedSnapshot => {};
    }

    public event Action<bool> AuthenticatedChanged;

    public bool IsAuthenticated { get { return isAuthenticated; } }

    public string Id { get { return string.Empty; } }

    public string Name { get { return "You"; } }

    public void Authenticate(Action<bool> callback) {
        isAuthenticated = true;
        AuthenticatedChanged(isAuthenticated);
        callback(isAuthenticated);
    }

    public void SignOut(Action<bool> callback) {
        isAuthenticated = false;
        AuthenticatedChanged(isAuthenticated);
        // SignOut passes false to the callback, which is the new state, not a failure flag.
        callback(isAuthenticated);
    }
}
