/*
 * Abstract section base whose SpawnGates(index, loop) does nothing unless a subclass overrides it.
 */
using UnityEngine;

public abstract class BaseSection {
	protected BaseSection() {}
	
  public virtual void SpawnGates(int index, int loop) {
  }
}
