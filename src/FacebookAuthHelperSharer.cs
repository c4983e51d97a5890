/*
 * An ISharer whose readiness only tracks whether FacebookCombo.init has run. Authenticate
 * initializes once and always reports success. Post sends the status through Facebook.instance and
 * logs the outcome, and Close logs out and clears the flag.
 */
using System;

public sealed class FacebookAuthHelperSharer : ISharer
{
	private bool isInitialized;
	
	public FacebookAuthHelperSharer ()
	{
		this.isInitialized = false;
	}

	#region ISharer implementation


	public bool IsReadyToPost {
		get { return this.isInitialized; }
	}

	public void Authenticate (Action<bool> callback)
	{
		if(!isInitialized)
		{
			FacebookCombo.init();
			this.isInitialized = true;
		}
		
		callback(true);
	}

	public void Post (string status, Action<bool> callback)
	{
		Action<string, object> response = delegate(string error, object result) {
			UnityEngine.Debug.Log(string.Format("Post request resolved: {0} ({1})", error, result));
			// A null error counts as success, whatever the result object holds.
			callback(error == null);
		};
		
		Facebook.instance.postMessage(status, response);
	}

	public void Close ()
	{
		if(this.isInitialized)
		{
			FacebookCombo.logout();
			this.isInitialized = false;
		}
	}

	#endregion
}
