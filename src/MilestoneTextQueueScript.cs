/*
 * Stacks milestone texts so that newer ones push older ones up, keeping at most maxCount alive. It
 * disables itself when there is no Game object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public sealed class MilestoneTextQueueScript : MonoBehaviour {
	private Queue<MilestoneTextScript> milestoneTextScripts;
	
	public int maxCount = 5;
	public float verticalSeparation = 64;
	
	private void Awake () {
		if (GameObject.Find("Game") == null) {
			enabled = false;
			return;
		}
		
		milestoneTextScripts = new Queue<MilestoneTextScript>();
		GameObject.Find("MultiplierTracker").GetComponent<MultiplierTrackerScript>().MultiplierChanged += (int multiplierSnapshot) => {
			// A multiplier reset to 1 only empties the queue. Each text destroys itself on that
			// reset.
			if (multiplierSnapshot == 1) {
				milestoneTextScripts.Clear();
			}
		};
		GameObject.Find("EntityController").GetComponent<EntityControllerScript>().LayerCleared += () => {
			foreach (var item in milestoneTextScripts) {
				MonoBehaviour.Destroy(item.gameObject);
			}
			milestoneTextScripts.Clear();
		};
	}
	
	public void Submit (MilestoneTextScript milestoneTextScript) {
		milestoneTextScripts.Enqueue(milestoneTextScript);
		// With maxCount 5, a sixth submit destroys the oldest text. Every remaining text, the new
		// one included, then moves up by verticalSeparation.
		while (milestoneTextScripts.Count > maxCount) {
			MonoBehaviour.Destroy(milestoneTextScripts.Dequeue().gameObject);
		}
		foreach (var item in milestoneTextScripts) {
			item.TargetPosition += Vector3.up * verticalSeparation;
		}
	}
}
