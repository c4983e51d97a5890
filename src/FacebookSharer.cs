/*
 * An ISharer that treats a valid FacebookCombo session as ready. Login and posting are handed to a
 * FacebookComboAdaptor built in the constructor, and Close logs out.
 */
using System;

public sealed class FacebookSharer : ISharer
{
	#region ISharer implementation
	
	private readonly FacebookComboAdaptor adaptor;
	
	public bool IsReadyToPost {
		get { return FacebookCombo.isSessionValid(); }
	}

	public void Authenticate (Action<bool> callback)
	{
		if(IsReadyToPost)
		{
			callback(true);
		}
		else
		{
			adaptor.Login(callback);
		}
	}

	public void Post (string status, Action<bool> callback)
	{
		adaptor.Post(status, callback);
	}

	public FacebookSharer()
	{
		this.adaptor = new FacebookComboAdaptor();
		Prime31.Json.useSimpleJson = true;
	}

	#endregion

	public void Close ()
	{
		FacebookCombo.logout();
	}
}
