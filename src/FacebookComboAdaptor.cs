/*
 * Wraps FacebookCombo login in callback form. The constructor subscribes to the FacebookManager
 * session and reauthorization events. Login queues each caller's callback, and only the first
 * queued one starts a login with the email read permission. Once the session opens, the adaptor
 * asks for publish_actions with an Everyone audience. Reauthorization success answers every queued
 * callback with true, and a failed login or reauthorization answers false. The queue is cleared
 * after each answer, so a new round can start. Post only maps a null error to success.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public sealed class FacebookComboAdaptor
{
	/// <summary>
	/// Callbacks waiting on the login in progress; empty when no request is outstanding.
	/// </summary>
	private readonly IList<Action<bool>> loginCallbacks;
	private bool isInitialized;
	
	public FacebookComboAdaptor ()
	{
		this.loginCallbacks = new List<Action<bool>>();
		this.isInitialized = false;
		
		Prime31.Json.useSimpleJson = true;
		
		// Subscribe to callbacks
		FacebookManager.sessionOpenedEvent += OnLoginSucceeded;
		FacebookManager.loginFailedEvent += OnLoginFailed;
		FacebookManager.reauthorizationSucceededEvent += OnReauthorizationSucceeded;
		FacebookManager.reauthorizationFailedEvent += OnReauthorizationFailed;
	}
	
	public void Initialize()
	{
		if(!isInitialized)
		{
			FacebookCombo.init();
			this.isInitialized = true;
		}
	}
	
	public void Login(Action<bool> callback)
	{
		Initialize();
		
		// When a session already exists the callback is answered at once.
		if(!FacebookCombo.isSessionValid())
		{
			loginCallbacks.Add(callback);
			// Later callers only join the queue, so concurrent Login calls share one request.
			if(loginCallbacks.Count == 1)
			{
				var permissions = new[] { "email" };
				FacebookCombo.loginWithReadPermissions(permissions);
			}
		}
		else
		{
			callback(true);
		}
	}
	
	public void Post (string status, Action<bool> callback)
	{
		Action<string, object> response = delegate(string error, object result) {
			callback(error == null);
		};
		
		Facebook.instance.postMessage(status, response);
	}
	
	private void OnLoginSucceeded()
	{
		// Read permission alone is not enough to post, so an opened session is followed by a
		// publish reauthorization before anyone is answered.
		var permissions = new[] { "publish_actions" };
		FacebookCombo.reauthorizeWithPublishPermissions(permissions, FacebookSessionDefaultAudience.Everyone);
	}

	private void OnLoginFailed (Prime31.P31Error error)
	{
		Debug.LogError("Facebook login failed. Code: " + error.code + " Domain: " + error.domain + " Message: " + error.message + " UserInfo: " + error.userInfo);
		
		// Every waiting caller is told of the failure, then the queue is emptied.
		foreach(Action<bool> callback in loginCallbacks)
			callback(false);
		loginCallbacks.Clear();		
	}

	private void OnReauthorizationSucceeded ()
	{		
		foreach(Action<bool> callback in loginCallbacks)
			callback(true);
		loginCallbacks.Clear();
	}

	private void OnReauthorizationFailed (Prime31.P31Error error)
	{
		Debug.LogError("Facebook reauthorization failed: " + error.message);
		
		foreach(Action<bool> callback in loginCallbacks)
			callback(false);
		loginCallbacks.Clear();
	}
}
