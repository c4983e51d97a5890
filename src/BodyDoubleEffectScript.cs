/*
 * Gives the player a timed "body double": a cube kept one box width beside the player's lane while
 * the background takes a tint. Start builds the cube and places it on the player's lane. It copies
 * the player's current size look and starts a three-part chain that slides the cube out over 0.2
 * s, holds it for 9.6 s and slides it back over 0.2 s, which is 10 s in all; after that the
 * component destroys itself. Each unpaused frame, Update advances the chain, eases the cube toward
 * the player's lane height and copies the player's scale. Refresh restarts the hold, and OnDestroy
 * undoes each hookup that Start made.
 */
using System;
using System.IO;
using System.Xml.XPath;

using UnityEngine;

public sealed class BodyDoubleEffectScript : MonoBehaviour
{
	private const float FadeInDuration = 0.2f;
	private const float FadeOutDuration = 0.2f;
    private const float StayDuration = 9.6f;
	private const float MoveStrength = 10.0f;
  
  public GameObject doubleAvatar;

  private BackgroundColorManager backgroundColorManager;

  private IAnimation animationFirst;
  private IAnimation animationLast;
  private IAnimation animationStay;

  /// <summary>
  /// Tint handed to the background color manager while the effect is alive; Start applies it and
  /// OnDestroy withdraws the same ColorApplication.
  /// </summary>
  private readonly Color backgroundColor = new Color(0.19607843f, 0.007843138f, 0.03137255f);
	private ColorApplication colorApplication;

	private GameObject player;
	private GameObject playerAvatar;

	#region MonoBehaviour

	private void Awake()
	{
		backgroundColorManager = GameObject.Find("BackgroundColorManager").GetComponent<BackgroundColorManager>();
		colorApplication = new ColorApplication(backgroundColor, 89999);

		player = GameObject.Find("Player");
		playerAvatar = GameObject.Find("PlayerAvatar");
	}

	private void Start()
    {
    	// The cube is created at runtime, so OnDestroy must destroy it explicitly; destroying only
    	// this component would leave it in the scene.
    	doubleAvatar = GameObject.CreatePrimitive(PrimitiveType.Cube);

		// Physics components are stripped so the cube takes no part in physics collisions.
		Destroy(doubleAvatar.GetComponent<Rigidbody>());
		Destroy(doubleAvatar.GetComponent<BoxCollider>());

		doubleAvatar.name = "BodyDoubleAvatar";

		// The cube starts on the player's lane, so the first slide-out begins exactly where the
		// player is.
		Vector3 position = Services.PlayfieldScript.LanePosition(Services.PlayerScript.Pos, 0f);

		doubleAvatar.transform.parent = Services.Playfield.transform;
		doubleAvatar.transform.localPosition = position;
		doubleAvatar.transform.localRotation = Quaternion.identity;

		Services.PlayerScript.SizeChanged += OnSizeChanged;
		// Called once by hand because SizeChanged only fires on later changes; without it the cube
		// would keep the primitive's default material until the first resize.
		OnSizeChanged(Services.PlayerScript.Size);

    	Action destroyThis = () => Destroy(this);
		float boxScale = Services.PlayfieldScript.BoxScale;

	    // The hold keeps the offset at -boxScale for StayDuration; Refresh resets this same
	    // object, so it must stay a field.
	    animationStay = DelayAnimation.Create(-boxScale, StayDuration);
	    // The slide-back runs from -boxScale to 0 and is followed by destroyThis, so the component
	    // removes itself when this last part ends.
	    animationLast = LerpAnimation.Create(-boxScale, 0f, FadeOutDuration).Then(destroyThis);
	    // Fade-in, hold and fade-out are chained in that order; playing only animationFirst drives
	    // the whole sequence.
	    animationFirst = LerpAnimation.Create(0f, -boxScale, FadeInDuration).Chain(animationStay).Chain(animationLast);
	    
	    animationFirst.Play ();

		GameObject triggerText = Instantiate(Services.GameScript.triggerText) as GameObject;

		MultiLanguageProvider mlp = GameObject.Find("MultiLanguageProvider").GetComponent<MultiLanguageProvider>();
		triggerText.GetComponent<TriggerText>().Setup(mlp.MultiLanguage.GetText("BodyDouble"));

		backgroundColorManager.Apply(colorApplication);

		// Finishing the level also ends the effect early through the same destroy path.
		if (GameObject.Find("Game") != null)
		{
			GameObject.Find("Game").GetComponent<GameScript>().LevelCompleted += DestroyThis;
		}
    }
    
    private void Update()
    {
		// While paused, nothing moves, including the scale copy below.
		if (Services.PauseControllerScript.IsPaused)
    	{
    		return;
    	}
    	
    	// The chain updates the hold and animationLast in turn.
    	animationFirst.Update(Time.deltaTime);

    	float lerpedOffset = 0.0f;

    	if(animationFirst.State == AnimationState.Playing)
    	{
    		lerpedOffset = animationFirst.Current;
		}
    	else if(animationLast.State == AnimationState.Playing) 
    	{
    		lerpedOffset = animationLast.Current;
		}

		if(animationFirst.State == AnimationState.Playing ||
		   animationLast.State == AnimationState.Playing)
		{
			Vector3 position = Services.PlayfieldScript.LanePosition(Services.PlayerScript.Pos, 0f);

			// The cube closes the remaining vertical gap exponentially. Each frame it moves
			// MoveStrength * deltaTime of that gap, so a gap of 1.2 at deltaTime 0.016 moves
			// 0.192.
			float yDistance = position.y - doubleAvatar.transform.localPosition.y;
			// Gaps under 0.001 are snapped to zero so the cube stops instead of creeping forever.
			yDistance = (Mathf.Abs(yDistance) < 0.001f) ? 0.0f : yDistance;

			float lerpedY = doubleAvatar.transform.localPosition.y + yDistance * MoveStrength * Time.deltaTime;

			// X is the lane x plus the animated sideways offset, and z is pinned to 0 on the
			// playfield.
			doubleAvatar.transform.localPosition = new Vector3(position.x + lerpedOffset, lerpedY, 0);
		}

		// The scale copy runs every unpaused frame, even outside the animation, so the cube
		// matches the player's combined object and avatar scale.
		doubleAvatar.transform.localScale = Vector3.Scale(player.transform.localScale, playerAvatar.transform.localScale);

		// The C key is a direct keyboard trigger for Refresh.
		if(Input.GetKeyDown(KeyCode.C)) 
		{
			Refresh();
		}
    }
    
    #endregion

	/// <summary>
	/// Handler for LevelCompleted; it must be a named method so OnDestroy can unsubscribe it.
	/// </summary>
	private void DestroyThis()
	{
		Destroy (this);
	}

	private void OnDestroy()
	{
		Destroy(doubleAvatar);
		Services.PlayerScript.SizeChanged -= OnSizeChanged;
		// Tells the player script the effect is gone; the trigger checks for this component to
		// decide between adding and refreshing.
		Services.PlayerScript.RemovedBodyDouble();
		backgroundColorManager.Withdraw(colorApplication);

		if (GameObject.Find("Game") != null)
		{
			GameObject.Find("Game").GetComponent<GameScript>().LevelCompleted -= DestroyThis;
		}
	}
	
	/// <summary>
	/// Chooses material and vertical texture tiling by size: Size1 is red at 1x1, Size3 is green at
	/// 1x3, and any other size is blue at 1x5.
	/// </summary>
	private void OnSizeChanged(int size)
	{
		if (size == PlayerScript.Size1)
		{
			doubleAvatar.renderer.material = Services.PlayerScript.redMaterial;
			doubleAvatar.renderer.material.SetTextureScale ("_MainTex", new Vector2 (1, 1));
		}
		else if (size == PlayerScript.Size3)
		{
			doubleAvatar.renderer.material = Services.PlayerScript.greenMaterial;
			doubleAvatar.renderer.material.SetTextureScale ("_MainTex", new Vector2 (1, 3));
		}
		else
		{
			doubleAvatar.renderer.material = Services.PlayerScript.blueMaterial;
			doubleAvatar.renderer.material.SetTextureScale ("_MainTex", new Vector2 (1, 5));
		}
	}

  // Restarts the stay period of the power-up; used to "stack" power-ups.
  public void Refresh()
  {
	  // During the slide-back, all three parts are reset and the chain replays from the slide-out.
	  if (animationLast.State == AnimationState.Playing)
	  {
		  animationLast.Pause();
		  animationLast.Reset();

		  animationStay.Pause();
		  animationStay.Reset();
	   
		  animationFirst.Pause();
		  animationFirst.Reset();
		  
		  // Start countdown again.
		  animationFirst.Play();
	  }
	  else if (animationFirst.State == AnimationState.Playing)
	  {
		  // While the chain head is still playing, only the hold is reset and replayed, which
		  // extends the stay.
		  animationStay.Pause();
		  animationStay.Reset();
		  
		  // Start countdown again.
		  animationStay.Play();
	  }
  }
}
