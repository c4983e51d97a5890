/*
 * Set of unlocked lock codes with an event raised on each add. Its binary form is a run of
 * length-prefixed strings with no header. Deserialize rebuilds the set by calling Add for each
 * string until the stream ends.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public sealed class LockCodeCache {
	private readonly HashSet<string> lockCodes;

	public LockCodeCache () {
		this.lockCodes = new HashSet<string> ();
		
		// A no-op subscriber means LockCodeAdded is never null, so Add can raise it without a
		// check.
		LockCodeAdded += delegate(string lockCode) {};
	}

	public event Action<string> LockCodeAdded;

	public void Add (string lockCode) {
		this.lockCodes.Add (lockCode);
		// Raised even when the code was already present and the HashSet ignored the duplicate.
		LockCodeAdded (lockCode);
	}
	
	public bool Contains (string lockCode) {
		// An empty code stands for no lock, so it always passes.
		if (lockCode == string.Empty) return true;
		return this.lockCodes.Contains (lockCode);
	}
	
	public byte[] Serialize () {
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		foreach (string lockCode in this.lockCodes) {
			writer.Write(lockCode);
		}
		writer.Close();
		return stream.ToArray();
	}
	
	public static LockCodeCache Deserialize (byte[] bytes) {
		MemoryStream stream = new MemoryStream(bytes);
		BinaryReader reader = new BinaryReader(stream);
		LockCodeCache lockCodeCache = new LockCodeCache();
		while (reader.PeekChar() != -1) {
			lockCodeCache.Add(reader.ReadString());
		}
		reader.Close();
		return lockCodeCache;
	}
}
