// Stand-in for the Prime31 Facebook and Twitter plugins (FacebookCombo, Facebook, FacebookManager, TwitterCombo,
// TwitterManager, Prime31.Json, Prime31.P31Error): nothing is sent to Facebook or Twitter; the session and the
// posts are kept for the run and every request is answered at once through the plugin's events and callbacks, with
// the failure event or an error when the host sets Refuse or there is no session.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public static class Json
	{
		public static bool useSimpleJson;
	}

	public class P31Error
	{
		public int code;
		public string domain;
		public string message;
		public Dictionary<string, object> userInfo;

		internal P31Error(int code, string domain, string message)
		{
			this.code = code;
			this.domain = domain;
			this.message = message;
			userInfo = new Dictionary<string, object>();
		}
	}
}

public enum FacebookSessionDefaultAudience
{
	Everyone
}

public static class FacebookCombo
{
	public static bool Refuse;
	public static readonly List<string> Posts = new List<string>();

	internal static bool sessionOpen;

	public static void Reset()
	{
		Refuse = false;
		sessionOpen = false;
		Posts.Clear();
		FacebookManager.ClearHandlers();
	}

	/// <summary>
	/// Does nothing, where the plugin would start the Facebook SDK; a login works here without
	/// calling init.
	/// </summary>
	public static void init()
	{
	}

	public static bool isSessionValid()
	{
		return sessionOpen;
	}

	public static void login()
	{
		loginWithReadPermissions(new string[0]);
	}

	public static void loginWithReadPermissions(string[] permissions)
	{
		if (Refuse)
		{
			FacebookManager.RaiseLoginFailed(new Prime31.P31Error(1, "facebook", "The login was refused."));
			return;
		}
		sessionOpen = true;
		FacebookManager.RaiseSessionOpened();
	}

	public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience audience)
	{
		if (Refuse || !sessionOpen)
		{
			string message = Refuse ? "The reauthorization was refused." : "There is no open session.";
			FacebookManager.RaiseReauthorizationFailed(new Prime31.P31Error(2, "facebook", message));
			return;
		}
		FacebookManager.RaiseReauthorizationSucceeded();
	}

	public static void logout()
	{
		sessionOpen = false;
	}
}

public class Facebook
{
	public static readonly Facebook instance = new Facebook();

	public void postMessage(string message, Action<string, object> completionHandler)
	{
		string error = null;
		object result = null;
		if (FacebookCombo.Refuse)
		{
			error = "The post was refused.";
		}
		else if (!FacebookCombo.sessionOpen)
		{
			error = "There is no open session.";
		}
		else
		{
			FacebookCombo.Posts.Add(message);
			var response = new Dictionary<string, object>();
			response["id"] = "post-" + FacebookCombo.Posts.Count;
			result = response;
		}
		if (completionHandler != null)
			completionHandler(error, result);
	}
}

public static class FacebookManager
{
	public static event Action sessionOpenedEvent;
	public static event Action<Prime31.P31Error> loginFailedEvent;
	public static event Action reauthorizationSucceededEvent;
	public static event Action<Prime31.P31Error> reauthorizationFailedEvent;

	internal static void ClearHandlers()
	{
		sessionOpenedEvent = null;
		loginFailedEvent = null;
		reauthorizationSucceededEvent = null;
		reauthorizationFailedEvent = null;
	}

	internal static void RaiseSessionOpened()
	{
		if (sessionOpenedEvent != null)
			sessionOpenedEvent();
	}

	internal static void RaiseLoginFailed(Prime31.P31Error error)
	{
		if (loginFailedEvent != null)
			loginFailedEvent(error);
	}

	internal static void RaiseReauthorizationSucceeded()
	{
		if (reauthorizationSucceededEvent != null)
			reauthorizationSucceededEvent();
	}

	internal static void RaiseReauthorizationFailed(Prime31.P31Error error)
	{
		if (reauthorizationFailedEvent != null)
			reauthorizationFailedEvent(error);
	}
}

public static class TwitterCombo
{
	public static bool Refuse;
	public static readonly List<string> Posts = new List<string>();

	private static bool loggedIn;

	public static void Reset()
	{
		Refuse = false;
		loggedIn = false;
		Posts.Clear();
		TwitterManager.ClearHandlers();
	}

	/// <summary>
	/// Ignores the consumer key and secret, where the plugin would set up its Twitter client with
	/// them; a login works here without calling init.
	/// </summary>
	public static void init(string consumerKey, string consumerSecret)
	{
	}

	public static bool isLoggedIn()
	{
		return loggedIn;
	}

	public static void showLoginDialog()
	{
		if (Refuse)
		{
			TwitterManager.RaiseLoginFailed("The login was refused.");
			return;
		}
		loggedIn = true;
		TwitterManager.RaiseLoginSucceeded("player");
	}

	public static void logout()
	{
		loggedIn = false;
	}

	public static void postStatusUpdate(string status)
	{
		if (Refuse || !loggedIn)
		{
			TwitterManager.RaiseRequestDidFail(Refuse ? "The post was refused." : "Not logged in.");
			return;
		}
		Posts.Add(status);
		var result = new Dictionary<string, object>();
		result["id"] = Posts.Count;
		result["text"] = status;
		TwitterManager.RaiseRequestDidFinish(result);
	}
}

public static class TwitterManager
{
	public static event Action<string> loginSucceededEvent;
	public static event Action<string> loginFailedEvent;
	public static event Action<object> requestDidFinishEvent;
	public static event Action<string> requestDidFailEvent;

	internal static void ClearHandlers()
	{
		loginSucceededEvent = null;
		loginFailedEvent = null;
		requestDidFinishEvent = null;
		requestDidFailEvent = null;
	}

	internal static void RaiseLoginSucceeded(string screenName)
	{
		if (loginSucceededEvent != null)
			loginSucceededEvent(screenName);
	}

	internal static void RaiseLoginFailed(string error)
	{
		if (loginFailedEvent != null)
			loginFailedEvent(error);
	}

	internal static void RaiseRequestDidFinish(object result)
	{
		if (requestDidFinishEvent != null)
			requestDidFinishEvent(result);
	}

	internal static void RaiseRequestDidFail(string error)
	{
		if (requestDidFailEvent != null)
			requestDidFailEvent(error);
	}
}
