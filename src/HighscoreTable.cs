/*
 * Growable list of Highscore entries with a flat binary form. Each entry is a BinaryWriter
 * length-prefixed name followed by an 8-byte score, with no count or header. Deserialize reads
 * entries until the stream runs out, so an empty array gives an empty table.
 */
using UnityEngine;
using System.IO;

public sealed class HighscoreTable {
	Highscore[] highscores;

	public HighscoreTable () {
		highscores = new Highscore[0];
	}
	
	public int Count {
		get {
			return highscores.Length;
		}
	}
	
	public Highscore Get (int index) {
		return highscores[index];
	}
	
	public void Add (Highscore highscore) {
		// Every Add allocates a new array one element longer and copies the old one, so each add
		// costs time linear in the table size.
		Highscore[] newHighscores = new Highscore[highscores.Length + 1];
		System.Array.Copy(highscores, newHighscores, highscores.Length);
		newHighscores[highscores.Length] = highscore;
		highscores = newHighscores;
	}
	
	public void Sort () {
		// Uses Highscore.CompareTo, so entries end up in descending score order.
		System.Array.Sort<Highscore>(highscores);
	}

	public byte[] Serialize () {
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		for (int i = 0; i < highscores.Length; i++) {
			writer.Write(highscores[i].Name);
			writer.Write(highscores[i].Score);
		}
		writer.Close();
		return stream.ToArray();
	}
	
	public static HighscoreTable Deserialize (byte[] bytes) {
		MemoryStream stream = new MemoryStream(bytes);
		BinaryReader reader = new BinaryReader(stream);
		HighscoreTable table = new HighscoreTable();
		while (reader.PeekChar() != -1) {
			table.Add(new Highscore(reader.ReadString(), reader.ReadInt64()));
		}
		reader.Close();
		return table;
	}
}
