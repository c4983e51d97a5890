/*
 * Holds a list of notifications that is created once in the constructor and handed out directly,
 * so callers add and remove items through Notifications.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class NotificationManager : MonoBehaviour {
	public NotificationManager() {
		notifications = new List<INotification>();
	}

    private readonly IList<INotification> notifications;

	public IList<INotification> Notifications {
		get { return notifications; }
	}

}
