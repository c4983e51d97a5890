/*
 * Keeps the running score. Each AddScore passes the base amount through the modifiers in ascending
 * precedence and adds the result through the Score setter, which raises ScoreChanged when the
 * value changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public sealed class ScoreTrackerScript : MonoBehaviour {

	// HANDLER/EVENT STUFF

	public delegate void ScoreHandler( long scoreSnapshot );

	public event ScoreHandler ScoreChanged;

	// PROPERTIES

	private long score;
	public long Score {
		get { return this.score; }
		private set {
			if( score != value ) {
				score = value;
				ScoreChanged( this.score ); // Broadcast
			}
		}
	}

	private List<IScoreModifier> scoreModifiers;

	public ScoreTrackerScript() {
		this.score = 0;
		this.scoreModifiers = new List<IScoreModifier>();
		this.ScoreChanged += delegate {};
	}

	// Use this for initialization
	void Start () {
		// Score is already 0, so this raises no event.
		this.Score = 0;
	}

	public void AddScore( long baseScore ) {

		long increment = baseScore;

		foreach( IScoreModifier scoreModifier in scoreModifiers ) {
			// Each modifier receives the previous one's output, so order matters: doubling and
			// then adding 5 turns 10 into 25.
			increment = scoreModifier.Apply( increment );
		}

		// Saturates instead of wrapping: with score MaxValue-5 and increment 10, MaxValue-10 is
		// below the score, so it clamps.
		if( increment > 0 && long.MaxValue - increment < score ) {
			this.score = long.MaxValue;
		} else {
			this.Score += increment;
		}

	}

	public void AddScoreModifier( IScoreModifier scoreModifier ) {
		scoreModifiers.Add( scoreModifier );
		// The list is re-sorted on each add to keep precedence order.
		scoreModifiers.Sort();
	}

	public void RemoveScoreModifier( IScoreModifier scoreModifier ) {
		scoreModifiers.Remove( scoreModifier );
	}
}
