/*
 * Sharer that posts status updates through the plugin adaptor, which is created and initialized
 * with the keys during construction. Readiness is read live from the plugin's login state, and
 * Authenticate asks for a login only when the user is not already logged in.
 */
using System;
using UnityEngine;

public sealed class TwitterSharer : ISharer
{
    private readonly TwitterComboAdaptor adaptor;

    public TwitterSharer(string consumerKey, string consumerSecret)
    {
        adaptor = new TwitterComboAdaptor(consumerKey, consumerSecret);
        adaptor.Initialize();
    }

    public bool IsReadyToPost
    {
        get
        {
            return TwitterCombo.isLoggedIn();
        }
    }

    public void Authenticate(Action<bool> callback)
    {
        if (IsReadyToPost)
        {
            callback(true);
        }
        else
        {
            adaptor.Login(callback);
        }
    }

    public void Post(string status, Action<bool> callback)
    {
        adaptor.Post(status, callback);
    }

    public void Close()
    {
        TwitterCombo.logout();
    }
}
