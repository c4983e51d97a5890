using UnityEngine;
using System.Collections;
using System.IO;

public class LoadAndPlayOnActivate : MonoBehaviour
{
	private void Start()
	{
		var button = gameObject.GetComponent<MeshButtonScript>();
		button.Activated += () =>
		{
			StartCoroutine(LoadResources());
		};
	}
	
		private IEnumerator loadClip(string url, bool is3d, System.Action<AudioClip> result)
		{
				WWW www = new WWW(url);
				// Waits for the download to finish before reading the clip.
				yield return www;
				result(www.GetAudioClip(is3d));
		}
    private IEnumerator LoadResources()
    {
        // With no focused portal, the press does nothing.
        var focusPoint = gameObject.GetComponent<StreamedLevelFocusedScript>().focus;
        
        if (focusPoint != null)
        {
            // The cast requires the focused portal to hold a StreamedLevelInfo.
            var streamedLevelInfo = (StreamedLevelInfo)focusPoint.GetComponent<LevelPortal>().levelInfo;
            var mp3Path = streamedLevelInfo.mp3path;
            var previewPath = streamedLevelInfo.previewPath;
            var layerPaths = streamedLevelInfo.layerPaths;

            focusPoint.FindInChildren("LoadingText").GetComponent<TextMesh>().text = "Loading mp3";
			
			yield return StartCoroutine(loadClip("file://" + mp3Path, false,
				value => {
					streamedLevelInfo.StreamedSong = value;
				}));
						
			// The preview is loaded as a 2D clip and stored in audioPreview.
			yield return StartCoroutine(loadClip("file://" + previewPath, false,
				value => {
					streamedLevelInfo.audioPreview = value;
				}));

            focusPoint.FindInChildren("LoadingText").GetComponent<TextMesh>().text = "Loading layers";
            
            streamedLevelInfo.StreamedLayers = new MemoryStream[layerPaths.Length];

            for (int i = 0; i < layerPaths.Length; i++)
            {
                print(streamedLevelInfo.layerPaths[i]);
                var layerWWW = new WWW("file://" + layerPaths[i]);
                yield return layerWWW;

                streamedLevelInfo.StreamedLayers[i] = new System.IO.MemoryStream(layerWWW.bytes);
            }
            
            // The scene changes only after the last layer stream is stored.
            var transition = GameObject.Find("Camera").GetComponent<TransitionScript>();
            transition.Transit("StreamedGameScene", Transition.Up);
        }
    }

    private void Update()
    {
    }
}
