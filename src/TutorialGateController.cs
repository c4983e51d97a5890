/*
 * Spawns tutorial gates from a prefab and keeps a list of them. RemoveAllGates destroys every gate
 * still listed, and ClearLevel raises LevelCleared.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class TutorialGateController : MonoBehaviour
{
	private List<GameObject> gates;
	public GameObject tutorialGate;
	
	public event System.Action LevelCleared;
	
	private void Awake()
	{
		// A no-op handler keeps the event non-null, so ClearLevel can raise it without a check.
		LevelCleared += () => { return; };
	}
	
	private void Start ()
	{
		gates = new List<GameObject>();
	}

	public GameObject AddGate(int center, int size, float speed)
	{
		var gate = GameObject.Instantiate(tutorialGate) as GameObject;
		gate.GetComponent<TutorialGate>().Load(center, size, speed);
		gates.Add(gate);
		return gate;
	}
	
	public void RemoveAllGates()
	{
		foreach (var gate in gates)
		{
			Object.Destroy(gate);
		}
		gates.Clear();
	}
	
	public void RemoveGate(GameObject gate)
	{
		gates.Remove(gate);
	}
	
	public void ClearLevel()
	{
		LevelCleared();
	}
}
