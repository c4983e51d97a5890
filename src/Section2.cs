/*
 * Clamp-gate version of the section patterns. SpawnGates maps index 1 to 4 onto Gates1 to Gates4,
 * which add that many clamp gates per template entry for the given loop at speed 0.5; other
 * indexes add nothing. AddClampGate reads the entity controller's list, so positions also chain on
 * from whatever gate was queued before.
 */
using UnityEngine;

public class Section2 : BaseSection 
{
    private EndlessGateLoader endlessGateLoader;
    /// <summary>
    /// Passed as the clamp position argument of AddClampGate; the speed is always .5.
    /// </summary>
    private float ClampPosition = .7f;
	
	public Section2(EndlessGateLoader endlessGateLoader) 
	{
		this.endlessGateLoader = endlessGateLoader;
	}
	
	public override	void SpawnGates(int index, int loop)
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

    void Gates1(int loop)
	{
		for (int i = 0; i < endlessGateLoader.Template.Count; i++)
		{
			var gDef = endlessGateLoader.Template[i];
			float songLength = Services.MusicScript.SongLength();
			float loopTime = songLength * 1000 * loop;
			int spawnTime = (int)loopTime + gDef.time;
			endlessGateLoader.AddClampGate(spawnTime, ClampPosition, .5f);
		}
    }

    void Gates2(int loop)
	{
		// A quarter of the first template gap, using integer division, so a gap of 1002 gives 250.
		// Every entry uses this spacing whatever its own gap is.
		int interval = (endlessGateLoader.Template[1].time - endlessGateLoader.Template[0].time) / 4;
		for (int i = 0; i < endlessGateLoader.Template.Count; i++)
		{
			var gDef = endlessGateLoader.Template[i];
			float songLength = Services.MusicScript.SongLength();
			// The offset is loop times song length times 1000, so loop 0 uses the template times
			// unchanged.
			float loopTime = songLength * 1000 * loop;
			int spawnTime = (int)loopTime + gDef.time;
			endlessGateLoader.AddClampGate(spawnTime, ClampPosition, .5f);
			endlessGateLoader.AddClampGate(spawnTime + interval, ClampPosition, .5f);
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
			// This first gate uses clamp position .5 instead of ClampPosition.
			endlessGateLoader.AddClampGate(spawnTime, .5f, .5f);
			endlessGateLoader.AddClampGate(spawnTime + interval, ClampPosition, .5f);
			endlessGateLoader.AddClampGate(spawnTime + interval * 2, ClampPosition, .5f);
		}
	}
	void Gates4(int loop)
	{
		// Four gates a quarter gap apart span one whole first gap: t, t + interval, t + 2 interval
		// and t + 3 interval.
		int interval = (endlessGateLoader.Template[1].time - endlessGateLoader.Template[0].time) / 4;
		for (int i = 0; i < endlessGateLoader.Template.Count; i++)
		{
			var gDef = endlessGateLoader.Template[i];
			float songLength = Services.MusicScript.SongLength();
			float loopTime = songLength * 1000 * loop;
			int spawnTime = (int)loopTime + gDef.time;
			endlessGateLoader.AddClampGate(spawnTime, ClampPosition, .5f);
			endlessGateLoader.AddClampGate(spawnTime + interval, ClampPosition, .5f);
			endlessGateLoader.AddClampGate(spawnTime + interval * 2, ClampPosition, .5f);
			endlessGateLoader.AddClampGate(spawnTime + interval * 3, ClampPosition, .5f);
		}
	}
}
