/*
 * Turns the static TwitterCombo plugin calls and its global TwitterManager events into per-call
 * callbacks. Concurrent Login calls share one login dialog, and every waiting callback is answered
 * when a login event arrives. Posts are queued and sent one at a time: each finished or failed
 * request answers the front of the queue and submits the next one. Initialize passes the keys to
 * the plugin only once; later calls do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class TwitterComboAdaptor
{
    private readonly string consumerKey;
    private readonly string consumerSecret;
    private readonly IList<Action<bool>> loginCallbacks;
    private readonly Queue<PostRequest> postRequests;
    private bool isInitialized;

    public TwitterComboAdaptor(string consumerKey, string consumerSecret)
    {
        this.consumerKey = consumerKey;
        this.consumerSecret = consumerSecret;
        loginCallbacks = new List<Action<bool>>();
        postRequests = new Queue<PostRequest>();
        isInitialized = false;

        // The handlers are subscribed to static events and never removed, so this instance stays
        // referenced for as long as those events exist.
        TwitterManager.loginSucceededEvent += OnLoginSucceeded;
        TwitterManager.loginFailedEvent += OnLoginFailed;
        TwitterManager.requestDidFinishEvent += OnRequestSucceeded;
        TwitterManager.requestDidFailEvent += OnRequestFailed;
    }

    public void Initialize()
    {
        if (!isInitialized)
        {
            TwitterCombo.init(consumerKey, consumerSecret);
            isInitialized = true;
        }
    }

    public void Login(Action<bool> callback)
    {
        if (!TwitterCombo.isLoggedIn())
        {
            loginCallbacks.Add(callback);
            // Only the first waiting caller opens the dialog; later callers wait for the same
            // result.
            if (loginCallbacks.Count == 1)
            {
                TwitterCombo.showLoginDialog();
            }
        }
        else
        {
            // Calling Login while already logged in reports false; TwitterSharer checks the login
            // state before calling it.
            callback(false);
        }
    }

    public void Post(string status, Action<bool> callback)
    {
        postRequests.Enqueue(new PostRequest(status, callback));
        // A post is submitted at once only when the queue was empty; otherwise it waits for the
        // result event of the earlier request.
        if (postRequests.Count == 1)
        {
            SubmitNextPost();
        }
    }

    private void SubmitNextPost()
    {
        // Uses Peek rather than Dequeue, so the request stays queued until its result event
        // removes it.
        PostRequest request = postRequests.Peek();
        TwitterCombo.postStatusUpdate(request.Status);
    }

    #region Requests

    private sealed class PostRequest
    {
        private readonly string status;
        private readonly Action<bool> callback;

        public PostRequest(string status, Action<bool> callback)
        {
            this.status = status;
            this.callback = callback;
        }

        public string Status
        {
            get
            {
                return status;
            }
        }

        public Action<bool> Callback
        {
            get
            {
                return callback;
            }
        }
    }

    #endregion

    #region Event handlers

    private void OnLoginSucceeded(string message)
    {
        foreach (Action<bool> callback in loginCallbacks)
        {
            callback(true);
        }
        // The list is cleared after the callbacks are answered, so the next Login finds it empty
        // and opens a new dialog.
        loginCallbacks.Clear();
    }

    private void OnLoginFailed(string error)
    {
        Debug.Log(error);
        foreach (Action<bool> callback in loginCallbacks)
        {
            callback(false);
        }
        loginCallbacks.Clear();
    }

    private void OnRequestSucceeded(object result)
    {
        // Results are assumed to arrive in submission order; the front of the queue is the request
        // that finished. A result with nothing queued answers a post made by another script.
        if (postRequests.Count == 0)
        {
            return;
        }
        postRequests.Dequeue().Callback(true);
        if (postRequests.Count > 0)
        {
            SubmitNextPost();
        }
    }

    private void OnRequestFailed(string error)
    {
        Debug.Log(error);
        if (postRequests.Count == 0)
        {
            return;
        }
        // A failure still advances the queue, so one failed post does not block the ones after it.
        postRequests.Dequeue().Callback(false);
        if (postRequests.Count > 0)
        {
            SubmitNextPost();
        }
    }

    #endregion
}
