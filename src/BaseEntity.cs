/*
 * Base for timed track entities: each holds a music time and a speed and recomputes its distance
 * along the track from the music clock every frame.
 */
using UnityEngine;

public abstract class BaseEntityDef {

	public EntityType type;
	public int time;
	public float speed;

	public BaseEntityDef( EntityType type, int time, float speed ) {
		this.type = type;
		this.time = time;
		this.speed = speed;
	}

}

public abstract class BaseEntity : MonoBehaviour {
	
	// References
	private MusicScript musicScript;
	
	// Member Variables
	protected float position;
	private bool perfectMarked;
	
	public int time;
	public float speed;
	
	public EntityType type;

	public bool PerfectMarked {
		set { this.perfectMarked = value; }
		get { return this.perfectMarked; }
	}
	
	public float Position {
		get { return this.position; }
	}

	public virtual void Awake() {
		
		this.musicScript = GameObject.Find( "MusicPlayer" ).GetComponent<MusicScript>();
		
		// The entity sits far away until Load or the first Update gives it a real position.
		position = 1000.0f;
		time = 0;
		speed = 1.0f;
		
		perfectMarked = false;
		
	}
	
	public virtual void Update () {
		
		this.CalcPosition();
		
	}
	
	public void Load( int time, float speed, EntityType type ) {
		
		this.time = time;
		this.speed = speed;
		this.type = type;

		this.CalcPosition();
		
		// Clears the perfect mark so that a reloaded entity starts fresh.
		this.perfectMarked = false;
	}

	public void CalcPosition() {
		
		float currentTime = musicScript.GetTime();

		// Distance ahead of now, scaled: music time 10, clock 8, speed 1 and BaseSpeed 50 give
		// 100. It reaches 0 on time and goes negative after.
		this.position = ( musicScript.ToMusicTime( time ) - currentTime )*speed*GameScript.BaseSpeed;
	}

	public virtual void OnCrash( GameObject other ) {}
	
	public virtual void OnScore( GameObject other ) {}
	
}
