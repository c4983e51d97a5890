/*
 * Mixed section patterns. For index 1 to 4, Gates1 to Gates4 add that many gates per template
 * entry for the given loop, each chosen at random between fixed and clamp with clamp position 0.5,
 * all at GateSpeed 0.7. Other indexes add nothing.
 */
using UnityEngine;

public class Section3 : BaseSection 
{
	EndlessGateLoader endlessGateLoader;

    private float GateSpeed = .7f;
    
	public Section3(EndlessGateLoader endlessGateLoader) 
	{
		this.endlessGateLoader = endlessGateLoader;
	}
	
	public override void SpawnGates(int index, int loop)
	{
		switch (index) 
		{
		case 1:
            Gates1(loop);
			break;
		case 2:
            Gates2(loop);
			break;
		case 3:
            Gates3(loop);
			break;
		case 4:
            Gates4(loop);
			break;
		default:
			break;
		}
		
	}

    private void RandomGate(int time, float clamppos)
    {
        // Range(0, 3) yields 0, 1 or 2, so one gate in three is fixed and two in three are clamp
        // gates; either type chains from the last queued def.
        if (UnityEngine.Random.Range(0, 3) == 1)
            endlessGateLoader.AddFixedGate(time, GateSpeed);
        else
            endlessGateLoader.AddClampGate(time, clamppos, GateSpeed);
    }
    
	void Gates1(int loop)
	{
		for (int i = 0; i < endlessGateLoader.Template.Count; i++)
		{
			var gDef = endlessGateLoader.Template[i];
			float songLength = Services.MusicScript.SongLength();
			float loopTime = songLength * 1000 * loop;
			int spawnTime = (int)loopTime + gDef.time;
            RandomGate(spawnTime, 0.5f);
		}
	}
	
	void Gates2(int loop)
	{
		// A quarter of the gap between the first two template entries, used for every entry;
		// Template needs at least two entries here.
		int interval = (endlessGateLoader.Template[1].time - endlessGateLoader.Template[0].time) / 4;
		for (int i = 0; i < endlessGateLoader.Template.Count; i++)
		{
			var gDef = endlessGateLoader.Template[i];
			float songLength = Services.MusicScript.SongLength();
			float loopTime = songLength * 1000 * loop;
			int spawnTime = (int)loopTime + gDef.time;
            RandomGate(spawnTime, 0.5f);
            RandomGate(spawnTime + interval, 0.5f);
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
            RandomGate(spawnTime, 0.5f);
            RandomGate(spawnTime + interval, 0.5f);
            RandomGate(spawnTime + interval * 2, 0.5f);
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
			// spawnTime shifts template times by whole song loops, so loop 1 starts one song
			// length in milliseconds later.
			int spawnTime = (int)loopTime + gDef.time;
            RandomGate(spawnTime, 0.5f);
            RandomGate(spawnTime + interval, 0.5f);
            RandomGate(spawnTime + interval * 2, 0.5f);
            RandomGate(spawnTime + interval * 3, 0.5f);
		}
	}
}
