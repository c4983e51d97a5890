/*
 * Runs the unlock screen. Awake queues, in pack order, each pack level whose required lock code
 * equals the code provided by the Statistics object's level. Each button activation alternates the
 * display. From the padlock it dequeues a level, shows its name, bursts particles and loops that
 * level's preview while the menu music pauses. From the message it returns to the padlock, but
 * only while levels remain. Update also returns to the padlock after timeOut seconds in the same
 * case. Start points the persistent camera settings at the first queued level's portal.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public sealed class Unlocker : MonoBehaviour
{
    public Material padlockUnlockedMaterial;
    public float timeOut = 3f;
    public AudioClip unlockSound;
    public AudioClip skipSound;
    public GameObject padlock;
    public GameObject message;
    public GameObject continueButton;
    public ParticleSystem particles;
    private MultiLanguage multiLanguage;
    private MenuMusic menuMusic;

    /// <summary>
    /// Starts as Padlock, the enum's first value.
    /// </summary>
    private State state;
    private Queue<LevelInfo> levelsToUnlock;
    private float timeOutTimer;

    private enum State { Padlock, Message };

	// Use this for initialization
	private void Awake()
    {
        multiLanguage = GameObject.Find("MultiLanguageProvider").GetComponent<MultiLanguageProvider>().MultiLanguage;
        menuMusic = GameObject.Find("Camera").GetComponent<MenuMusic>();

        StatisticsScript statistics = GameObject.Find("Statistics").GetComponent<StatisticsScript>();
        LevelPack levelPack = GameObject.Find("LevelPack").GetComponent<LevelPackProvider>().levelPack;

        levelsToUnlock = new Queue<LevelInfo>();

        foreach (LevelInfo levelInfo in levelPack.levels)
        {
            if (levelInfo.requiredLockCode == statistics.levelInfo.providesLockCode)
            {
                levelsToUnlock.Enqueue(levelInfo);
            }
        }
	}

    private void Start()
    {
        MeshButtonScript button = GetComponent<MeshButtonScript>();
        WarpScript padlockWarp = padlock.GetComponent<WarpScript>();
        WarpScript messageWarp = message.GetComponent<WarpScript>();

        if (levelsToUnlock.Any())
        {
            MenuCameraSettings cameraSettings = GameObject.Find("MenuCameraSettings").GetComponent<MenuCameraSettings>();
            // The focus point name the menu camera restores after the next load.
            cameraSettings.focusPointName = "LevelPortal_" + levelsToUnlock.First().Hash;
        }

        button.Activated += delegate
        {
            switch (state)
            {
                case State.Padlock:
                    // Message is left only while levels remain, so the padlock is never reached
                    // again after the last dequeue, and the final message stays up.
                    LevelInfo unlock = levelsToUnlock.Dequeue();
                    SetupMessage(unlock);
                    state = State.Message;
                    // Each shown message gets the full timeOut before it gives way.
                    timeOutTimer = 0;
                    padlockWarp.Close();
                    messageWarp.Open();

                    particles.Emit(12);

                    if (!levelsToUnlock.Any())
                    {
                        // The continue button appears only with the last message.
                        continueButton.SetActive(true);
                    }

                    break;
                case State.Message:
                    if (levelsToUnlock.Any())
                    {
                        state = State.Padlock;
                        padlockWarp.Open();
                        messageWarp.Close();

                        // Stops the unlocked level's preview before the skip sound; the menu music
                        // stays paused.
                        audio.Stop();
                        AudioSource.PlayClipAtPoint(skipSound, Vector3.zero);
                    }
                    break;

            }
        };

        timeOutTimer = 0;
    }

	// Update is called once per frame
	private void Update ()
    {
	    if (state == State.Message)
        {
            // About one frame in ten emits a particle, roughly six per second at 60 frames per
            // second.
            if (UnityEngine.Random.value > 0.9f)
            {
                particles.Emit(1);
            }
            
            // There is no timeout once the queue is empty, so the last message waits for the
            // continue button.
            if (levelsToUnlock.Count > 0)
            {
                timeOutTimer += Time.deltaTime;
                if (timeOutTimer >= timeOut)
                {
                    state = State.Padlock;
                    WarpScript padlockWarp = padlock.GetComponent<WarpScript>();
                    WarpScript messageWarp = message.GetComponent<WarpScript>();

                    padlockWarp.Open();
                    messageWarp.Close();

                    audio.Stop();
                    AudioSource.PlayClipAtPoint(skipSound, Vector3.zero);
                }
            }
        }
	}

    private void SetupMessage(LevelInfo unlock)
    {
        AudioSource.PlayClipAtPoint(unlockSound, Vector3.zero);

        // The quoted level name, a line break, then the localized HasBeenUnlocked text.
        message.GetComponent<TextMesh>().text = '"' + unlock.Name + '"' + "\n" + multiLanguage.GetText("HasBeenUnlocked");

        // Loops the unlocked level's preview on this object's own AudioSource until a skip stops
        // it.
        audio.loop = true;
        audio.clip = unlock.audioPreview;
        audio.Play();

        menuMusic.Pause();
    }
}
