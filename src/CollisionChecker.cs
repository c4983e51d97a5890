/*
 * Each frame walks every registered Collider1D and moves it through Incoming, StartTouch,
 * PassedMiddle and Finished as it nears the player, who is fixed at x 0. Gate colliders crash on
 * entry when the player's rows reach the gate's edge rows; otherwise they are checked for scoring
 * when their center passes. Trigger colliders score as soon as their center row lies within the
 * player's span. Results go back to the entity through OnCrash or OnScore, and crashes also raise
 * OnPlayerCollide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class CollisionChecker : MonoBehaviour {
	public System.Action OnPlayerCollide;
	public bool collisionOverride;
	public System.Action OnPlayerCollideOverride;
	
	private List<Collider1D> colliders;
	public IList<Collider1D> Colliders {
		get {
			return colliders;
		}
	}
	
	void Awake() {
		colliders = new List<Collider1D>();
		// The no-op handlers let both actions be invoked without null checks.
		OnPlayerCollide += delegate() { /* No Op */	};
		OnPlayerCollideOverride += delegate() { /* No Op */	};
	}
	
	void Update() {
		CheckPlayerCollision();
	}
	
	private void CheckPlayerCollision() {
		foreach (Collider1D collider in Colliders) {
			// Colliders whose entity object is inactive are skipped but stay registered.
			if (!collider.baseEntity.gameObject.activeSelf) {
				continue;
			}
			if (collider.isTrigger) {
				CheckTrigger(collider);
			} else {
				CheckGate(collider);
			}
		}
	}
	
	/// <summary>
	/// With Width 1, Incoming ends when Position drops below 1, StartTouch ends when it drops below
	/// 0, and PassedMiddle ends when it drops below -1.
	/// </summary>
	private void CheckGate(Collider1D collider) {
		CollisionState state = collider.State;
		float gatePosition = collider.Position;
		float gateSize = collider.Width;
		float playerXPos = 0f;
		
		switch (state) {
			case CollisionState.Incoming:
				// A crash on entry ends tracking at once; otherwise scoring is decided when the
				// center reaches the player.
				if (gatePosition - gateSize < playerXPos) {
					if (CheckCrashGate(collider.baseEntity)) {
						collider.baseEntity.OnCrash(Services.Player);
						collider.State = CollisionState.Finished;
					} else {
						collider.State = CollisionState.StartTouch;
					}
				}
				break;

			case CollisionState.StartTouch:
				if (gatePosition < playerXPos) {
					if (CheckScoredGate(collider.baseEntity)) {
						// The gate moves on whether or not it scored, so OnScore is tried only
						// once per pass.
						collider.baseEntity.OnScore(Services.Player);
					}
					collider.State = CollisionState.PassedMiddle;
				}
				break;

			case CollisionState.PassedMiddle:
				if (gatePosition + gateSize < playerXPos) {
					collider.State = CollisionState.Finished;
				}
				break;
		}
	}
	
	/// <summary>
	/// A trigger can fire at any point from entry until Position + Width falls below 0; if the
	/// player never lines up, it finishes silently.
	/// </summary>
	private void CheckTrigger(Collider1D collider) {
		CollisionState state = collider.State;
		float triggerPosition = collider.Position;
		
		var triggerSize = collider.Width;
		var playerXPos = 0f;
		
		switch (state) {
			case CollisionState.Incoming:
				if (triggerPosition - triggerSize < playerXPos) {
					if (CheckCollideTrigger(collider.baseEntity)) {
						collider.baseEntity.OnScore(Services.Player);
						collider.State = CollisionState.Finished;
					} else {
						collider.State = CollisionState.StartTouch;
					}
				}
				break;

			case CollisionState.StartTouch:
				if (CheckCollideTrigger(collider.baseEntity)) {
					collider.baseEntity.OnScore(Services.Player);
					collider.State = CollisionState.Finished;
				}
				if (triggerPosition + triggerSize < playerXPos) {
					collider.State = CollisionState.Finished;
				}
				break;
		}
	}

	/// <summary>
	/// Flips rows (GridHeight-1-row) and tests whether the trigger's center falls within the
	/// player's span Pos±Size. With GridHeight 11, Pos 5 and Size 1, the span is flipped rows 4 to
	/// 6, so trigger centers 4 to 6 collide.
	/// </summary>
	private bool CheckCollideTrigger(BaseEntity baseEntity) {
		switch(baseEntity.type) {
			case EntityType.BodyDoubleTrigger: {
				BodyDoubleTriggerScript bodyDoubleTrigger = (BodyDoubleTriggerScript)baseEntity;
				int playerFTGridPos = GameScript.GridHeight - 1 - Services.PlayerScript.Pos + Services.PlayerScript.Size;
				int playerFBGridPos = GameScript.GridHeight - 1 - Services.PlayerScript.Pos - Services.PlayerScript.Size;
				int triggerCentreGridPos = GameScript.GridHeight - 1 - bodyDoubleTrigger.center;
				
				if (triggerCentreGridPos >= playerFBGridPos && triggerCentreGridPos <= playerFTGridPos) {
					return true;
				} else {
					return false;
				}
			}
			case EntityType.SlowMoTrigger: {
				SlowMoTriggerScript slowMoTrigger = (SlowMoTriggerScript)baseEntity;
				int playerFTGridPos = GameScript.GridHeight - 1 - Services.PlayerScript.Pos + Services.PlayerScript.Size;
				int playerFBGridPos = GameScript.GridHeight - 1 - Services.PlayerScript.Pos - Services.PlayerScript.Size;
				int triggerCentreGridPos = GameScript.GridHeight - 1 - slowMoTrigger.center;
				
				if (triggerCentreGridPos >= playerFBGridPos && triggerCentreGridPos <= playerFTGridPos) {
					return true;
				} else {
					return false;
				}
			}
			default: {
				return false;
			}
		}
		
	}
	
	/// <summary>
	/// Gate edge rows are the ones just outside the opening, center±(size+1). With GridHeight 11
	/// and a gate at center 5, size 1, the edges are 3 and 7; a player at pos 5, size 1 gives 6 and
	/// 4, so there is no crash, while size 2 gives 7 &gt;= 7 and crashes.
	/// </summary>
	private bool CheckCrashGate(BaseEntity baseEntity) {
		int ftgate = 0;
		int tbgate = 0;
		int centregate = 0;
		int sizegate = 0;
		if (baseEntity.type == EntityType.FixedGate) {
			FixedGateScript gate = (FixedGateScript)baseEntity;
			ftgate = gate.center - gate.size - 1;
			tbgate = gate.center + gate.size + 1;
			centregate = gate.center;
			sizegate = gate.size;
		} else if (baseEntity.type == EntityType.ClampGate) {
			ClampGateScript gate = (ClampGateScript)baseEntity;
			ftgate = gate.center - gate.size - 1;
			tbgate = gate.center + gate.size + 1;
			centregate = gate.center;
			sizegate = gate.size;
		} else if (baseEntity.type == EntityType.TutorialGate) {
			TutorialGate gate = (TutorialGate)baseEntity;
			ftgate = gate.center - gate.size - 1;
			tbgate = gate.center + gate.size + 1;
			centregate = gate.center;
			sizegate = gate.size;
		}
		
		// When either the desired size or the desired position already matches the gate, the
		// player is judged by its desired values; otherwise by its current Pos and Size.
		if (Services.PlayerScript.DesiredSize == sizegate || Services.PlayerScript.DesiredPosition == centregate) {
			int pos = Services.PlayerScript.DesiredPosition;
			int size = Services.PlayerScript.DesiredSize;
			int ftplayer = GameScript.GridHeight - 1 - pos + size;
			int tbplayer = GameScript.GridHeight - 1 - pos - size;
			
			if (tbplayer <= ftgate || ftplayer >= tbgate) {
				OnPlayerCollide();
				return true;

			}
			return false;
		} else {
		
			int pos = Services.PlayerScript.Pos;
			int size = Services.PlayerScript.Size;
			int ftplayer = GameScript.GridHeight -1 - pos + size;
			int tbplayer = GameScript.GridHeight -1 - pos - size;
			if (tbplayer <= ftgate || ftplayer >= tbgate) {
				OnPlayerCollide();
			
				return true;
			}
			return false;
		}
	}
	
	private bool CheckScoredGate(BaseEntity baseEntity) {
		int ftgate = 0;
		int tbgate = 0;
		if (baseEntity.type == EntityType.FixedGate) {
			FixedGateScript gate = (FixedGateScript)baseEntity;
			ftgate = gate.center - gate.size - 1;
			tbgate = gate.center + gate.size + 1;
		} else if (baseEntity.type == EntityType.ClampGate) {
			ClampGateScript gate = (ClampGateScript)baseEntity;
			ftgate = gate.center - gate.size - 1;
			tbgate = gate.center + gate.size + 1;		
		} else if (baseEntity.type == EntityType.TutorialGate) {
			TutorialGate gate = (TutorialGate)baseEntity;
			ftgate = gate.center - gate.size - 1;
			tbgate = gate.center + gate.size + 1;		
		}
		
		// The first test compares the desired span with the edge rows in the same way as
		// CheckCrashGate.
		int pos = Services.PlayerScript.DesiredPosition;
		int size = Services.PlayerScript.DesiredSize;
		int ftplayer = GameScript.GridHeight - 1 - pos + size;
		int tbplayer = GameScript.GridHeight - 1 - pos - size;
		
		if (tbplayer <= ftgate || ftplayer >= tbgate) {
			return true;
		}
		
		int pos2 = GameScript.GridHeight - 1 - Services.PlayerScript.Pos;
		int size2 = GameScript.GridHeight - 1 - Services.PlayerScript.Size;
		int ftplayer2 = GameScript.GridHeight - 1 - pos2 + size2;
		int tbplayer2 = GameScript.GridHeight - 1 - pos2 - size2;
		if (tbplayer2 <= ftgate || ftplayer2 >= tbgate) {
			return true;
		}
		return false;
	}
}
