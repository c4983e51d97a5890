/*
 * Works as a Facebook sign-in/sign-out toggle: a press closes the sharer when it can post and
 * starts authentication otherwise. The label shows textIdSignOut while IsReadyToPost is true and
 * textIdSignIn otherwise.
 */
using UnityEngine;
using System;

public sealed class FacebookSharerAuthenticateButton : MonoBehaviour {

    public SetTextMultiLanguage text;
    public string textIdSignIn;
    public string textIdSignOut;

    private ISharer sharer;

    private void Awake() {
        sharer = GameObject.Find("SharerManager").GetComponent<SharerManager>().FacebookSharer;

        var meshButton = GetComponent<MeshButtonScript>();
        meshButton.Activated += () => {
            if (sharer.IsReadyToPost) {
                sharer.Close();

                UpdateText();
            } else {
                // The label is refreshed whatever the outcome, because UpdateText reads
                // IsReadyToPost again.
                Action<bool> authenticateCallback = (isSuccess) => {
                    UpdateText();
                };
                sharer.Authenticate(authenticateCallback);
            }
        };
    }

    private void Start() {
        UpdateText();
    }

    private void UpdateText() {
        if (sharer.IsReadyToPost) {
            text.TextId = textIdSignOut;
        } else {
            text.TextId = textIdSignIn;
        }
    }
}
