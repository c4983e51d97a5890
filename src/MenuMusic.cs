using UnityEngine;

/// <summary>
/// Loops through menuMusicTracks in order, or repeats one clip given to Play.
/// </summary>
public sealed class MenuMusic : MonoBehaviour {
	public bool playOnStart = true;
	public AudioClip[] menuMusicTracks;
	
	bool isPlaying;
	
	int currentTrack;
	bool onetrack;
	
	// Use this for initialization
	void Start () {
		isPlaying = false;
		currentTrack = 0;

        if (playOnStart) {
            Play();
        }
	}
	
	// Update is called once per frame
	void Update () {
		if (isPlaying) {
			// The source stopped, so the next track starts, or the single clip restarts.
			if (!audio.isPlaying) {
                if (menuMusicTracks.Length > 0 || onetrack) {
                    if (!onetrack) {
						++currentTrack;
						// Wraps to the first track after the last.
						currentTrack %= menuMusicTracks.Length;
						
						audio.clip = menuMusicTracks[currentTrack];
					}
		
					audio.Play();
                } else {
                    // With no tracks and no single clip, playback is marked stopped so this check
                    // is not repeated each frame.
                    isPlaying = false;
                }
			}
		}
	}
	
	public void Play(AudioClip clip = null) {
		if (clip != null) {
			audio.clip = clip;
			audio.Play();
			
			isPlaying = true;
			
			onetrack = true;
		} else if (!isPlaying && menuMusicTracks.Length > 0) {
			isPlaying = true;
			// Keeps the index in range if the track list shrank.
			currentTrack %= menuMusicTracks.Length;
			audio.clip = menuMusicTracks[currentTrack];		
			audio.Play();
			
			onetrack = false;
		}
	}
	
	public void Pause() {
		isPlaying = false;
		audio.Pause();
	}
	
	public void Stop() {
		isPlaying = false;
		audio.Stop();
		
		// Stop restarts the playlist from the first track; Pause keeps the position.
		currentTrack = 0;
	}
	
	/// <summary>
	/// Does not start playback.
	/// </summary>
	public void SetTrack(AudioClip clip) {
		audio.clip = clip;
	}
	
}
