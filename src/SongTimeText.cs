/*
 * Each frame shows the MusicPlayer's real playback time rounded to two decimals with an s suffix,
 * for example 12.3456 becomes 12.35s.
 */
using System;
using UnityEngine;

public sealed class SongTimeText :MonoBehaviour
{
  private MusicScript musicSource;
  private TextMesh textMesh;

  private void Awake()
  {
    musicSource = GameObject.Find("MusicPlayer").GetComponent<MusicScript>();
    textMesh = base.gameObject.GetComponent<TextMesh>();
  }

  private void Update()
  {
    textMesh.text = Math.Round(musicSource.GetTimeReal(), 2).ToString() + "s";
  }
}
