/*
 * Static helpers shared across the game: wave functions, Base64 round trips of the lock-code cache
 * and of per-level highscore tables in PlayerPrefs, and formatting of names, scores and wrapped
 * text. It also builds a device-bound purchase token and offers BinaryWriter serializers with
 * matching readers. Two helpers chain callback-style asynchronous tasks. Each Serialize overload
 * writes entries back to back with no count, so its reader must read until the stream runs out and
 * must match the element types.
 */
using UnityEngine;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;

public static class Util
{
	/// <summary>
	/// Maps x onto a sine wave with the given period, e.g. x = period/4 gives 1 and x = 3*period/4
	/// gives 0.
	/// </summary>
	public static float Sinusoid(float x, float period)
	{
		// Ranges from 0 to 1.
		return Mathf.Sin(x * 2 * Mathf.PI / period) / 2 + 0.5f;
	}
	
	/// <summary>
	/// The same wave without the shift, from -1 to 1.
	/// </summary>
	public static float Oscillate(float x, float period)
	{
		return Mathf.Sin(x * 2 * Mathf.PI / period);
	}
	
	
	/// <summary>
	/// Null or empty data yields a fresh cache; anything else must be valid Base64 or Convert
	/// throws.
	/// </summary>
	public static LockCodeCache LockCodeCacheFromString(string data) {
		if (!string.IsNullOrEmpty(data)) {
			return LockCodeCache.Deserialize(Convert.FromBase64String(data));
		} else {
			return new LockCodeCache();
		}
	}
	
	public static string LockCodeCacheToString(LockCodeCache lockCodeCache) {
		return Convert.ToBase64String(lockCodeCache.Serialize());
	}
	
	public static HighscoreTable LoadHighscoreTableFromStorage(string levelHash)
	{
		// A missing key comes back as an empty string, which yields a new empty table.
		string s = PlayerPrefs.GetString(GetPlayerPrefKeyForLevelId(levelHash));
		if(!string.IsNullOrEmpty(s)) {
			return HighscoreTable.Deserialize(Convert.FromBase64String(s));
		} else {
			return new HighscoreTable();
		}
	}
	
	public static void SaveHighscoreTableToStorage(string levelHash, HighscoreTable highscoreTable)
	{
		// Sorts the table in place before saving, then flushes PlayerPrefs to disk.
		highscoreTable.Sort();
		PlayerPrefs.SetString(GetPlayerPrefKeyForLevelId(levelHash), Convert.ToBase64String(highscoreTable.Serialize()));
		PlayerPrefs.Save();
	}
	
	private static string GetPlayerPrefKeyForLevelId(string levelId)
	{
		return "LocalHighscores." + levelId;
	}
	
	public static string Clip(string text, int maxCharacters)
	{
		text = text.Trim();
		// The cut leaves room for the ellipsis: "Hello World" with 9 becomes "Hello" plus "...", 8
		// characters.
		if(text.Length > maxCharacters)
		{
			text = text.Substring(0, maxCharacters - 3).Trim() + "...";
		}
		return text;
	}
	
	public static string FormatName(string name, int maximumNameLength)
	{
		var words = name.Split(' ');
		
		name = string.Empty;
		
		foreach(var s in words)
		{
        	// Words are always added until the name reaches 3 characters, counting the leading
        	// space. Later words are added only if they fit, and a skipped word does not stop
        	// shorter ones after it. With 9, "Jo Li Smith" builds " Jo", then " Jo Li", skips
        	// Smith, and Clip trims the result to "Jo Li".
        	if (name.Length < 3)
			{
            	name = name + " " + s;
			}
			else if(name.Length + 1 + s.Length < maximumNameLength)
			{
				name = name + " " + s;
			}
		}
		
		return Clip(name, maximumNameLength);
	}
	
	public static string FormatName(string name)
	{
		return FormatName(name, 9);
	}
	
	public static string FormatScore(long score)
	{
		if(score == 0)
		{
			return "0";
		}
		else
		{
			// Each # prints a digit only where there is one, but the dashes are still written. So
			// 1234567 gives leading dashes then 1-234-567, and the dashes become spaces that Trim
			// reduces to "1 234 567". Zero prints no digits at all, hence the check above.
			return score.ToString("###-###-###-###-###-###-###-###-###").Replace('-', ' ').Trim();
		}
	}
	
	public static string LineBreak(string singleLineText, int width)
	{
		int curwidth = 0;
		var words = singleLineText.Split(' ');
		var result = string.Empty;
			
		for(int wordNum = 0; wordNum < words.Length; wordNum++)
		{
			// A word that would reach or pass width starts a new line. Every word gets a trailing
			// space, so with width 10 "aaa bbb ccc" becomes "aaa bbb " newline "ccc ".
			if(curwidth + words[wordNum].Length >= width)
			{
				result = result + "\n";
				curwidth = 0;
			}
		
			result = result + words[wordNum] + " ";
			curwidth = curwidth + words[wordNum].Length + 1;
		}
		
		return result;
	}
	
    public static Vector2 OnUnitCircle()
    {
        // Normalizing a random point inside the unit circle gives a random direction of length 1.
        return UnityEngine.Random.insideUnitCircle.normalized;
    }
	
	public static void DestroyPersistentGameObjects()
	{
		// Destroys the whole game object of each active Persistent component found.
		var persistentObjects = UnityEngine.Object.FindObjectsOfType<Persistent>();
		foreach(var persistentObject in persistentObjects)
		{
			UnityEngine.Object.Destroy(persistentObject.gameObject);
		}
	}
	
	public static string GeneratePurchaseToken()
	{
		var encoding = new UTF8Encoding();
        // HMAC-SHA256 of the device identifier under a fixed key. The 32-byte hash becomes 64
        // lowercase hex digits, two per byte.
        byte[] deviceIdBytes = encoding.GetBytes(SystemInfo.deviceUniqueIdentifier);
        var encryptionKeyBytes = encoding.GetBytes("PURCHASE_TOKEN_KEY");
        HMACSHA256 hmac = new HMACSHA256(encryptionKeyBytes);
        byte[] hash = hmac.ComputeHash(deviceIdBytes);
        string hexResults = string.Empty;
        for (int i = 0; i < hash.Length; i++)
		{
		    hexResults += System.Convert.ToString(hash[i], 16).PadLeft(2, '0');
		}
        
        return hexResults.PadLeft(32, '0');
	}
	
	/// <summary>
	/// Writes each key then its value, strings length-prefixed, in the dictionary's enumeration
	/// order. DeserializeDictionaryStringString reads the result back.
	/// </summary>
	public static byte[] Serialize(IDictionary<string, string> entries)
	{
		var memoryStream = new MemoryStream();
		var bw = new BinaryWriter(memoryStream);
		foreach(var entry in entries)
		{
			bw.Write(entry.Key);
			bw.Write(entry.Value);
		}
    	bw.Close();
		return memoryStream.ToArray();
	}
	
	/// <summary>
	/// Same layout with 4-byte int values, read by DeserializeDictionaryStringInt.
	/// </summary>
	public static byte[] Serialize(IDictionary<string, int> entries)
	{
		var memoryStream = new MemoryStream();
		var bw = new BinaryWriter(memoryStream);
		foreach(var entry in entries)
		{
			bw.Write(entry.Key);
			bw.Write(entry.Value);
		}
    	bw.Close();
		return memoryStream.ToArray();
	}
	
	/// <summary>
	/// Same layout with 8-byte long values, read by DeserializeDictionaryStringLong.
	/// </summary>
	public static byte[] Serialize(IDictionary<string, long> entries)
	{
		var memoryStream = new MemoryStream();
		var bw = new BinaryWriter(memoryStream);
		foreach(var entry in entries)
		{
			bw.Write(entry.Key);
			bw.Write(entry.Value);
		}
    	bw.Close();
		return memoryStream.ToArray();
	}
	
	public static byte[] Serialize(HashSet<string> entries)
	{
		var memoryStream = new MemoryStream();
		var bw = new BinaryWriter(memoryStream);
		foreach(var entry in entries)
		{
			bw.Write(entry);
		}
    	bw.Close();
		return memoryStream.ToArray();
	}
	
	/// <summary>
	/// The queue and list overloads both write longs in enumeration order, so either output reads
	/// back with DeserializeQueueLong or DeserializeListLong.
	/// </summary>
	public static byte[] Serialize(Queue<long> entries)
	{
		var memoryStream = new MemoryStream();
		var bw = new BinaryWriter(memoryStream);
		foreach(var entry in entries)
		{
			bw.Write(entry);
		}
    	bw.Close();
		return memoryStream.ToArray();
	}

	public static byte[] Serialize(IList<long> entries)
	{
		var memoryStream = new MemoryStream();
		var bw = new BinaryWriter(memoryStream);
		foreach(var entry in entries)
		{
			bw.Write(entry);
		}
    	bw.Close();
		return memoryStream.ToArray();
	}
	
	public static IDictionary<string, string> DeserializeDictionaryStringString(byte[] bytes)
	{
		var memoryStream = new MemoryStream(bytes);
		var br = new BinaryReader(memoryStream);
		var result = new Dictionary<string, string>();
		// With no count in the data, PeekChar returning -1 at the end of the stream stops the
		// loop. Add throws if a key appears twice.
		while(br.PeekChar() != -1)		
		{
			result.Add(br.ReadString(), br.ReadString());
		}
    	br.Close();
		return result;
	}
	
	public static IDictionary<string, int> DeserializeDictionaryStringInt(byte[] bytes)
	{
		var memoryStream = new MemoryStream(bytes);
		var br = new BinaryReader(memoryStream);
		var result = new Dictionary<string, int>();
		while(br.PeekChar() != -1)		
		{
			result.Add(br.ReadString(), br.ReadInt32());
		}
    	br.Close();
		return result;
	}

	public static IDictionary<string, long> DeserializeDictionaryStringLong(byte[] bytes)
	{
		var memoryStream = new MemoryStream(bytes);
		var br = new BinaryReader(memoryStream);
		var result = new Dictionary<string, long>();
		while(br.PeekChar() != -1)		
		{
			result.Add(br.ReadString(), br.ReadInt64());
		}
    	br.Close();
		return result;
	}
	
	public static HashSet<string> DeserializeHashSetString(byte[] bytes)
	{
		var memoryStream = new MemoryStream(bytes);
		var br = new BinaryReader(memoryStream);
		var result = new HashSet<string>();
		while(br.PeekChar() != -1)		
		{
			result.Add(br.ReadString());
		}
    	br.Close();
		return result;
	}
	
	public static IList<long> DeserializeListLong(byte[] bytes)
	{
		var memoryStream = new MemoryStream(bytes);
		var br = new BinaryReader(memoryStream);
		var result = new List<long>();
		while(br.PeekChar() != -1)		
		{
			result.Add(br.ReadInt64());
		}
    	br.Close();
		return result;
	}
	
	public static Queue<long> DeserializeQueueLong(byte[] bytes)
	{
		var memoryStream = new MemoryStream(bytes);
		var br = new BinaryReader(memoryStream);
		var result = new Queue<long>();
		while(br.PeekChar() != -1)		
		{
			result.Enqueue(br.ReadInt64());
		}
    	br.Close();
		return result;
	}
	
	/// <summary>
	/// Each task gets handler as its completion callback, so the next task starts only when the
	/// previous one reports. All tasks run even after a failure, and callback gets true only if
	/// every task succeeded. An empty sequence reports true at once.
	/// </summary>
	public static void Sequence(IEnumerable<Action<Action<bool>>> tasks, Action<bool> callback)
	{
		var taskEnumerator = tasks.GetEnumerator();
		var allSuccessful = true;
		
		Action<bool> handler = null;
		handler = (isSuccess) => 
		{
			if (!isSuccess) 
			{
				allSuccessful = false;
			}
			
			if (taskEnumerator.MoveNext()) {
				taskEnumerator.Current.Invoke(handler);
			} else {
				callback(allSuccessful);
			}
		};

		// This first call only starts the chain; its true does not count as a result.
		handler(true);
	}
	
	/// <summary>
	/// Like Sequence, but the first false goes straight to callback and the remaining tasks never
	/// run.
	/// </summary>
	public static void SequenceFailFast(IEnumerable<Action<Action<bool>>> tasks, Action<bool> callback)
	{
		var taskEnumerator = tasks.GetEnumerator();
		
		Action<bool> handler = null;
		handler = (isSuccess) => 
		{
			if (isSuccess) 
			{
				if (taskEnumerator.MoveNext()) {
					taskEnumerator.Current.Invoke(handler);
				} else {
					callback(true);
				}
			} else {
				callback(false);
			}
		};

		handler(true);
	}
}
