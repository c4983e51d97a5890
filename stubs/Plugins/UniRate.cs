// Stand-in for the UniRate plugin: no rating dialog or store page is shown; each prompt is counted, and the player
// is taken to rate the app, or to decline when the host sets Refuse. What it learns is kept for the run.
using UnityEngine;

public class UniRate : MonoBehaviour
{
	public static bool Refuse;
	public static int Prompts;

	private static int events;
	private static bool rated;
	private static bool declined;

	public int eventsUntilPrompt;

	public static void Reset()
	{
		Refuse = false;
		Prompts = 0;
		events = 0;
		rated = false;
		declined = false;
	}

	public int eventCount
	{
		get { return events; }
		set { events = value; }
	}

	public bool ratedAnyVersion
	{
		get { return rated; }
	}

	public bool declinedAnyVersion
	{
		get { return declined; }
	}

	public void PromptIfNetworkAvailable()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			return;
		}
		Prompts++;
		if (Refuse)
		{
			declined = true;
		}
		else
		{
			rated = true;
		}
	}
}
