/*
 * Creates the Facebook and Twitter sharers at startup, keeps them alive across scene loads and
 * closes both when the object is destroyed or the app quits.
 */
using UnityEngine;

public sealed class SharerManager : MonoBehaviour {
	
	public string twitterConsumerKey;
	public string twitterConsumerSecret;

	public ISharer FacebookSharer { 
		get { return this.facebookSharer; }
	}
	
	public ISharer TwitterSharer {
		get { return this.twitterSharer; }
	}

	private ISharer facebookSharer;
	private ISharer twitterSharer;

	void Awake() {
		
		DontDestroyOnLoad( this.gameObject );
		// Gives the surviving object a fixed name.
		this.gameObject.name = "SharerManager";
		
		facebookSharer = new FacebookSharer();
		twitterSharer = new TwitterSharer( this.twitterConsumerKey, this.twitterConsumerSecret );
	}

	void OnDestroy() {
		this.CleanUp();
	}
	
	void OnApplicationQuit() {
		this.CleanUp();
	}
	
	/// <summary>
	/// OnDestroy and OnApplicationQuit both call this, so Close can run twice.
	/// </summary>
	void CleanUp() {
		facebookSharer.Close();
		twitterSharer.Close();
	}
}
