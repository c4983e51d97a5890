/*
 * Score entry whose name is always exactly three characters. Equality compares both score and
 * name. CompareTo orders by score alone, highest first, so Array.Sort produces leaderboard order.
 */
using UnityEngine;

public struct Highscore : System.IComparable<Highscore> {
	string name;
	long score;
	
	public Highscore (string name, long score) {
		// Short names are padded with '?' and long ones are cut: "Al" becomes "Al?" and "Alice"
		// becomes "Ali". A null name throws.
		this.name = name.PadRight(3, '?').Substring(0, 3);
		this.score = score;
	}
	
	public string Name {
		get {
			return name;
		}
	}
	
	public long Score {
		get {
			return score;
		}
	}
	
	public override bool Equals (object obj) {
		if (!(obj is Highscore)) {
			return false;
		}
		
		Highscore other = (Highscore)obj;
		
		return this == other;
	}

	public override int GetHashCode () {
		return 11 + name.GetHashCode ()
			^ 31 + score.GetHashCode ()
			^ 601;
	}
	
	public int CompareTo(Highscore other) {
		// Negated so that 30 sorts before 10. Equal scores compare as 0 whatever the names.
		return -score.CompareTo(other.Score);
	}
	
	public static bool operator == (Highscore a, Highscore b) {
		return a.Score == b.Score && a.Name == b.Name;
	}
	
	public static bool operator != (Highscore a, Highscore b) {
		return !(a.Score == b.Score && a.Name == b.Name);
	}

	public static bool operator > (Highscore a, Highscore b) {
		if (a.Score > b.Score) {
			return true;
		} else if (a.Score < b.Score) {
			return false;
		} else {
			// Unlike CompareTo, a tie on score is broken by comparing names.
			return string.Compare(a.Name, b.Name) > 0;
		}
	}
	
	public static bool operator < (Highscore a, Highscore b) {
		if (a.Score < b.Score) {
			return true;
		} else if (a.Score > b.Score) {
			return false;
		} else {
			return string.Compare(a.Name, b.Name) < 0;
		}
	}
}
