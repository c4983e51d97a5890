/*
 * An entity that carries an integer center and an integer size.
 */
using UnityEngine;

public class BaseGate : BaseEntity {

	// Member Variables
	public int center;
	public int size;
}
