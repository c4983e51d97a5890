/*
 * Sharer that posts nowhere and only logs. Authenticate always succeeds and enables posting. Post
 * succeeds only after Authenticate and before Close, and Close turns posting off again.
 */
using System;
using UnityEngine;

public sealed class NoSharer : ISharer
{
    private bool isReadyToPost;

    public NoSharer()
    {
        isReadyToPost = false;
    }

    public bool IsReadyToPost
    {
        get
        {
            return isReadyToPost;
        }
    }

    public void Authenticate(Action<bool> callback)
    {
        if (isReadyToPost)
        {
            Debug.Log("Sharer is already authenticated. ");
        }
        else
        {
            isReadyToPost = true;
            Debug.Log("Authenticated sharer. ");
        }
        // Success is reported even on a repeated call.
        callback(true);
    }

    public void Post(string status, Action<bool> callback)
    {
        if (isReadyToPost)
        {
            Debug.Log("Posted: " + status);
            callback(true);
        }
        else
        {
            Debug.Log("Not ready to post: " + status);
            callback(false);
        }
    }

    public void Close()
    {
        if (isReadyToPost)
        {
            isReadyToPost = false;
            Debug.Log("Sharer closed. ");
        }
        else
        {
            Debug.Log("Sharer is not authenticated. ");
        }
    }
}
