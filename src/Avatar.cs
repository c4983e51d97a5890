/*
 * Animates the player's avatar with a short vertical move, a flip-style vertical resize and a
 * repeatable texture cycle, each an IAnimation that Update advances. Other code calls MoveAnim,
 * ResizeAnim, SetSize and CycleTexture. Update then maps each playing animation's Current value
 * onto the transform, and does nothing while the game is paused. Start builds the animations, so
 * it must run before any of those calls.
 */
using UnityEngine;

public sealed class Avatar : MonoBehaviour {

	private float moveDirection;

	private IAnimation moveAnim;
	private IAnimation resizeAnimOvershoot;
	private IAnimation resizeAnim;
	private IAnimation cycleAnim;

	public GameObject bodyDouble;

	private CollisionChecker collisionChecker;
	private int cycleTimes;

	void Start () {
	
		// The avatar starts at its parent's origin with zero depth scale, so it is flat in z.
		transform.localPosition = Vector3.zero;
		
		Vector3 tempScale = transform.localScale;
		tempScale.z = 0;
		transform.localScale = tempScale;
		
		transform.localRotation = Quaternion.identity;

		moveAnim = OvershootAnimation.Create( -1f, 0f, 0.2f, 2f ).Then(
			delegate {
				transform.localPosition = Vector3.zero;
			}
		);
		
		resizeAnimOvershoot = OvershootAnimation.Create( 1f, 0f, 0.1f, 2f ).Then(
			delegate {
				transform.localScale = new Vector3(1,1,0);
			}
		);
		
		resizeAnim = OvershootAnimation.Create( 1f, 0f, 0.1f, 0f ).Then(
			delegate {
				transform.localScale = new Vector3(1,1,0);
			}
		);
		
		cycleAnim = LerpAnimation.Create( 0f, 1f, 0.5f ).Then(
			delegate {
				cycleAnim.Reset();
				renderer.material.SetTextureOffset("_MainTex",new Vector2(0,0));
				renderer.material.SetTextureOffset("_GlowTex",new Vector2(0,0));
			}
		);

		collisionChecker = GameObject.Find( "CollisionChecker" ).GetComponent<CollisionChecker>();
		this.cycleTimes = 0;
		
	}

	void Update () {
		
		if( Services.PauseControllerScript.IsPaused ) {
			return;
		}
		
		moveAnim.Update( Time.deltaTime );
		cycleAnim.Update( Time.deltaTime );
		resizeAnim.Update( Time.deltaTime );
		resizeAnimOvershoot.Update( Time.deltaTime );
		
		if(moveAnim.State == AnimationState.Playing) {
			Vector3 pos = this.transform.localPosition;
			// Each unit of Current moves the avatar half a box in the chosen direction; Current
			// -0.5, direction 1 and BoxScale 2 give y = -0.5.
			pos.y = moveAnim.Current * moveDirection * Services.PlayfieldScript.BoxScale*0.5f;
			this.transform.localPosition = pos;
		}
		
		// True when any active fixed gate is touched or past its middle and matches the player's
		// size; such a gate selects the resize without overshoot.
		bool insideGate = false;
		foreach( Collider1D collider in collisionChecker.Colliders ) {
			
			BaseEntity entity = collider.baseEntity;
			
			// Ignore gates whose GameObject is inactive
			if( !entity.gameObject.activeSelf ) {
				continue;
			}
			
			if( collider.State == CollisionState.StartTouch || collider.State == CollisionState.PassedMiddle ) {
				
				if( entity.type == EntityType.FixedGate ) {
					FixedGateScript gate = (FixedGateScript)entity;
					if( Services.PlayerScript.Size == gate.size ) {
						insideGate = true;
						break;
					}
				}
				
			}
		}
		
		if( insideGate ) {
			if(resizeAnim.State == AnimationState.Playing) {
				Vector3 scale = this.transform.localScale;
				// Current 0 gives scale 1 and Current 1 gives -1, so the avatar mirrors through
				// zero height.
				scale.y = 1f-2f*resizeAnim.Current;
				scale.z = 0;
				this.transform.localScale = scale;
			}
		}
		else {
			
			if( resizeAnimOvershoot.State == AnimationState.Playing) {
				
				Vector3 scale = this.transform.localScale;
				scale.y = 1f-2f*resizeAnimOvershoot.Current;
				scale.z = 0;
				this.transform.localScale = scale;
				
			}
			
		}
		
		// Once a pass has finished, another starts while cycleTimes is above zero, and each replay
		// counts it down by one.
		if( cycleAnim.State == AnimationState.Playing) {
		} else if( cycleAnim.State == AnimationState.Finished && cycleTimes > 0) {
			cycleAnim.Play();
			this.cycleTimes--;
		}

		if (Input.GetKeyDown(KeyCode.A)) {
			this.CycleTexture( 7 );
		}
		
	}

	/// <summary>
	/// Repeats the texture size times vertically on both the main and glow maps.
	/// </summary>
	public void SetSize( int size ) {
		renderer.material.SetTextureScale("_MainTex", new Vector2(1, size));
		renderer.material.SetTextureScale("_GlowTex", new Vector2(1, size));
	}
	
	public void CycleTexture( int times ) {
		cycleAnim.Play();
		this.cycleTimes = times;
	}
	
	public void SetMaterial(Material material) {
		renderer.material = material;
	}
	
	/// <summary>
	/// direction scales the offset read in Update, so 1 and -1 move the avatar opposite ways.
	/// </summary>
	public void MoveAnim(float direction)
	{
		moveDirection = direction;
		moveAnim.Reset().Play();
	}
	
	public void ResizeAnim(float direction)
	{
		resizeAnim.Reset().Play();
		resizeAnimOvershoot.Reset().Play();
	}
}
