/*
 * Gives global access to the scene's main objects, and their scripts, by object name. Each getter
 * looks its object up with GameObject.Find on first use and caches it in a static field. Script
 * getters go through the object getters, so one lookup serves both. Reset clears these caches so
 * that the next access searches the scene again.
 */
using UnityEngine;

public static class Services {

	private static GameObject player = null;
	private static PlayerScript playerScript = null;
	public static GameObject Player {
		get {
			// A null field means the object has not been looked up yet, and Find runs only then;
			// if Find also returns null, each access tries again.
			if( player == null ) {
				player = GameObject.Find( "Player" );
			}
			return player;
		}
	}
	public static PlayerScript PlayerScript {
		get {
			if( playerScript == null ) {
				// Goes through Player, so the object is found first if it is not cached yet.
				playerScript = Player.GetComponent<PlayerScript>(); 
			}
			return playerScript;
		}
	}

	private static GameObject camera = null;
	private static CameraScript cameraScript = null;
	public static GameObject Camera {
		get {
			if( camera == null ) {
				camera = GameObject.Find( "Camera" );
			}
			return camera;
		}
	}
	public static CameraScript CameraScript {
		get {
			if( cameraScript == null ) {
				cameraScript = Camera.GetComponent<CameraScript>(); 
			}
			return cameraScript;
		}
	}

	private static GameObject game = null;
	private static GameScript gameScript = null;
	public static GameObject Game {
		get {
			if( game == null ) {
				game = GameObject.Find( "Game" );
			}
			return game;
		}
	}
	public static GameScript GameScript {
		get {
			if( gameScript == null ) {
				gameScript = Game.GetComponent<GameScript>(); 
			}
			return gameScript;
		}
	}

	/// <summary>
	/// Read from the Game object rather than from an object of its own.
	/// </summary>
	private static EntityControllerScript gateControllerScript = null;
	public static EntityControllerScript EntityControllerScript {
		get {
			if( gateControllerScript == null ) {
				// Reuses the Game lookup, so no separate Find runs.
				gateControllerScript = Game.GetComponent<EntityControllerScript>();
			}
			return gateControllerScript;
		}
	}

	private static GameObject musicPlayer = null;
	private static MusicScript musicScript = null;
	public static GameObject MusicPlayer {
		get {
			if( musicPlayer == null ) {
				musicPlayer = GameObject.Find( "MusicPlayer" );
			}
			return musicPlayer;
		}
	}
	public static MusicScript MusicScript {
		get {
			if( musicScript == null ) {
				musicScript = MusicPlayer.GetComponent<MusicScript>(); 
			}
			return musicScript;
		}
	}

	private static GameObject pauseController = null;
	private static PauseControllerScript pauseControllerScript = null;
	public static GameObject PauseController {
		get {
			if( pauseController == null ) {
				pauseController = GameObject.Find( "PauseController" );
			}
			return pauseController;
		}
	}
	public static PauseControllerScript PauseControllerScript {
		get {
			if( pauseControllerScript == null ) {
				pauseControllerScript = PauseController.GetComponent<PauseControllerScript>();
			}
			return pauseControllerScript;
		}
	}

	private static GameObject playfield = null;
	private static Playfield playfieldScript = null;
	public static GameObject Playfield {
		get {
			if( playfield == null ) {
				playfield = GameObject.Find( "Playfield" );
			}
			return playfield;
		}
	}
	public static Playfield PlayfieldScript {
		get {
			if( playfieldScript == null ) {
				playfieldScript = Playfield.GetComponent<Playfield>();
			}
			return playfieldScript;
		}
	}

	private static GameObject avatar = null;
	private static Avatar avatarScript = null;
	public static GameObject Avatar {
		get {
			if( avatar == null ) {
				// The avatar's scene object is named PlayerAvatar.
				avatar = GameObject.Find( "PlayerAvatar" );
			}
			return avatar;
		}
	}
	public static Avatar AvatarScript {
		get {
			if( avatarScript == null ) {
				avatarScript = Avatar.GetComponent<Avatar>();
			}
			return avatarScript;
		}
	}

	/// <summary>
	/// Clears the cached lookups listed here, so later getters search the current scene.
	/// </summary>
	public static void Reset() {
		player = null;
		playerScript = null;
		
		camera = null;
		cameraScript = null;
		
		game = null;
		gateControllerScript = null;
		
		musicPlayer = null;
	    musicScript = null;
		
		pauseController = null;
	    pauseControllerScript = null;

		playfield = null;
	    playfieldScript = null;
	}

}
