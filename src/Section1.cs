/*
 * Queues fixed gates at speed 0.5 for one song loop through EndlessGateLoader. SpawnGates maps
 * index 1 to 4 onto Gates1 to Gates4, which add that many gates per template entry; other indexes
 * add nothing. Extra gates sit a quarter of the gap between the first two template entries apart,
 * so Gates2 to Gates4 need at least two entries.
 */
using UnityEngine;

public class Section1 : BaseSection 
{
	EndlessGateLoader endlessGateLoader;
	// Use this for initialization
	public Section1(EndlessGateLoader endlessGateLoader) 
	{
		this.endlessGateLoader = endlessGateLoader;
	}
	
	public override	void SpawnGates(int index, int loop)
	{
		switch (index) 
		{
		case 1:
			Gates1 (loop);
			break;
		case 2:
			Gates2 (loop);
			break;
		case 3:
			Gates3 (loop);
			break;
		case 4:
			Gates4 (loop);
			break;
		default:
			break;
		}
	}

	void Gates1(int loop)
	{
		for (int i = 0; i < endlessGateLoader.Template.Count; i++)
		{
			var gDef = endlessGateLoader.Template[i];
			float songLength = Services.MusicScript.SongLength();
			// The offset is loop times the song length in milliseconds, and every entry, the last
			// included, gets gates.
			float loopTime = songLength * 1000 * loop;
			int spawnTime = (int)loopTime + gDef.time;
			endlessGateLoader.AddFixedGate(spawnTime, 0.5f);
		}
	}

	void Gates2(int loop)
	{
		// Example: entries at 1000 and 2000 give an interval of 250, so Gates3 adds gates at t, t
		// + 250 and t + 500.
		int interval = (endlessGateLoader.Template[1].time - endlessGateLoader.Template[0].time) / 4;
		for (int i = 0; i < endlessGateLoader.Template.Count; i++)
		{
			var gDef = endlessGateLoader.Template[i];
			float songLength = Services.MusicScript.SongLength();
			float loopTime = songLength * 1000 * loop;
			int spawnTime = (int)loopTime + gDef.time;
			endlessGateLoader.AddFixedGate(spawnTime, 0.5f);
			endlessGateLoader.AddFixedGate(spawnTime + interval, 0.5f);
		}
	}

	void Gates3(int loop)
	{
		int interval = (endlessGateLoader.Template[1].time - endlessGateLoader.Template[0].time) / 4;
		for (int i = 0; i < endlessGateLoader.Template.Count; i++)
		{
			var gDef = endlessGateLoader.Template[i];
			float songLength = Services.MusicScript.SongLength();
			float loopTime = songLength * 1000 * loop;
			int spawnTime = (int)loopTime + gDef.time;
			endlessGateLoader.AddFixedGate(spawnTime, 0.5f);
			endlessGateLoader.AddFixedGate(spawnTime + interval, 0.5f);
			endlessGateLoader.AddFixedGate(spawnTime + interval*2, 0.5f);
		}
	}
	void Gates4(int loop)
	{
		int interval = (endlessGateLoader.Template[1].time - endlessGateLoader.Template[0].time) / 4;
		for (int i = 0; i < endlessGateLoader.Template.Count; i++)
		{
			var gDef = endlessGateLoader.Template[i];
			float songLength = Services.MusicScript.SongLength();
			float loopTime = songLength * 1000 * loop;
			int spawnTime = (int)loopTime + gDef.time;
			endlessGateLoader.AddFixedGate(spawnTime, 0.5f);
			endlessGateLoader.AddFixedGate(spawnTime + interval, 0.5f);
			endlessGateLoader.AddFixedGate(spawnTime + interval*2, 0.5f);
			endlessGateLoader.AddFixedGate(spawnTime + interval*3, 0.5f);
		}
	}
}
