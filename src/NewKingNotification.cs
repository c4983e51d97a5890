/*
 * A notification whose message names a new king of a level; the text is built once in the
 * constructor, and its action switches to the "LevelPackScene" scene.
 */
using System;
using UnityEngine;

public sealed class NewKingNotification : INotification {
    private readonly string kingName;
    private readonly LevelInfo level;
    private readonly String message;

    public NewKingNotification(string kingName, LevelInfo level) {
        this.kingName = kingName;
        this.level = level;
        // The level must not be null, because its Name is read here.
        message = this.kingName + " is the new king of " + this.level.Name + ". ";
    }

    public string Message {
        get { return message; }
    }

    public void Action() {
        Application.LoadLevel("LevelPackScene");
    }
}
