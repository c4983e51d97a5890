/*
 * Runs endless mode. It reads a beat template from a binary level file, then fills the entity
 * controller's def list with gates for the current song loop and the next, adding one more loop
 * each time the music wraps. Gate positions chain from the previous def through a random walk, and
 * the loop index and template index decide how many extra gates join each beat. A crash fades the
 * music pitch to zero, disables input and shows the retry button. Retry plays a rewind that
 * scrambles the timer and player, then clears all defs and runs Reset to queue loops 0 and 1
 * again, while perfect gates are counted and the best count is saved under EndlessRecord.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using UnityEngine;

public class EndlessGateLoader : MonoBehaviour
    {
        private int section;
        private int sectionpart;
        private int palette;
        private EntityControllerScript entityControllerScript;
        private IAnimation reverseAnim;
        /// <summary>
        /// Beat template filled by LoadSMD and sorted by time plus speed; AddGates and the section
        /// classes offset its times per loop. It is created in Awake so that LoadSMD, called in
        /// Start, has a list to fill.
        /// </summary>
        private List<BaseEntityDef> template;
        /// <summary>
        /// Index of the next song loop to generate gates for. Reset sets it to 2 because loops 0
        /// and 1 are queued up front, so generation stays one loop ahead of playback.
        /// </summary>
        private int nextLoop;
        private int currentLoop;
        public TextAsset endlessLevelFile;
        public AudioClip endlessMusic;
        public GameObject retryButton;
        public GameObject endlessTimer;
        public GameObject perfectGateCounter;
        public GameObject perfectGateRecord;
        private int imperfectGatesCount;
        private int perfectGatesCount;
        /// <summary>
        /// Best perfect-gate count. Reset loads it from PlayerPrefsManager, and OnPerfectGate
        /// raises and saves it.
        /// </summary>
        private int perfectGatesRecordCount;

        public IList<BaseEntityDef> Template { get { return template; } }

        private void Awake()
        {
            template = new List<BaseEntityDef>();
        }

        /// <summary>
        /// Pitch fade from 1 to 0 that runs after a crash; Update drives it and returns it to Ready
        /// when it finishes.
        /// </summary>
        private IAnimation musicFade;

        private void Start()
		{
			// Looked up by name, so the scene must contain an object called EntityController; gate
			// defs are written straight into its list.
			entityControllerScript = GameObject.Find("EntityController").GetComponent<EntityControllerScript>();

			// Setup the music.
			Services.MusicScript.OnLoop += OnLoop;
			Services.MusicScript.Load(endlessMusic);

            // LoadSMD must run before Reset, because AddGates reads the template and indexes its
            // last entry, so at least one entry is needed.
            LoadSMD(endlessLevelFile);

			Reset();
			Services.MusicScript.introTime = 3;

			// Rewind animation whose current value Update feeds into the music pitch while it
			// plays. When it completes, the music stops, entities and defs are cleared, Reset
			// regenerates loops 0 and 1, and the animation is reset so the next retry can play it
			// again.
			reverseAnim = LerpAnimation.Create(0, -5, 1).Then(() =>
			{
				Services.MusicPlayer.audio.pitch = 0;
				Services.MusicScript.Stop();

				entityControllerScript.ClearEntities();
				entityControllerScript.ClearEntityDefs();
				Reset();
				reverseAnim.Reset();
			});

			// Setup the retry button.
            retryButton.FindInChildren("ButtonBox").GetComponent<MeshButtonScript>().Activated += () =>
            {
				// ReverseEffect also clears pending defs, so no new gates spawn while the rewind
				// plays.
				this.ReverseEffect();
				retryButton.GetComponent<SliderScript>().Deactivate();
            };

			entityControllerScript.OnImperfectGate += OnImperfectGate;
			entityControllerScript.OnPerfectGate += OnPerfectGate;

			// Found by name like the entity controller; a crash reaches OnPlayerCollide through
			// this event.
			GameObject.Find("CollisionChecker").GetComponent<CollisionChecker>().OnPlayerCollide += OnPlayerCollide;

			musicFade = LerpAnimation.Create(1, 0, 1).Then(() =>
			{
				OnGameEnd();
			});
		}

		/// <summary>
		/// Prepares a fresh run. It queues gates for loops 0 and 1, restarts looping music at pitch
		/// 1, zeroes the counters, reloads the saved record and returns the player to the starting
		/// position and size. AddGates appends to the controller's def list, so the rewind clears
		/// that list before calling this.
		/// </summary>
		private void Reset()
		{
            AddGates(0);
            AddGates(1);
			nextLoop = 2;
			currentLoop = 0;
			Services.MusicScript.shouldLoop = true;
			Services.MusicScript.startAutomatically = true;
			Services.MusicPlayer.audio.pitch = 1;
			Services.MusicScript.Load(endlessMusic);
			imperfectGatesCount = 0;
			perfectGatesCount = 0;
			// Concatenating with "" turns the count into text for the TextMesh.
			perfectGateCounter.GetComponent<TextMesh>().text = "" + perfectGatesCount;
			
			PlayerPrefsManager playerPrefsManager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
			
			// Without a saved EndlessRecord the record starts at 0, so the first perfect gate of a
			// first run raises it to 1.
			if (playerPrefsManager.HasKey("EndlessRecord"))
				perfectGatesRecordCount = playerPrefsManager.GetInt("EndlessRecord");
			else
				perfectGatesRecordCount = 0;
			
			perfectGateRecord.GetComponent<TextMesh>().text = "" + perfectGatesRecordCount;

			Services.PlayerScript.DesiredPosition = PlayerScript.StartingPosition;
			Services.PlayerScript.DesiredSize = PlayerScript.StartingSize;
		}

		/// <summary>
		/// Starts the rewind and turns move and resize back on for whichever input components the
		/// player has, undoing OnGameEnd. Either component may be missing, hence the separate
		/// checks.
		/// </summary>
		private void ReverseEffect()
		{
			reverseAnim.Play();
			entityControllerScript.ClearEntityDefs();

			if (Services.PlayerScript.GetComponent<SwipeInput>())
			{
				Services.PlayerScript.GetComponent<SwipeInput>().ResizeEnabled = true;
				Services.PlayerScript.GetComponent<SwipeInput>().MoveEnabled = true;
			}
			if (Services.PlayerScript.GetComponent<TapInput>())
			{
				Services.PlayerScript.GetComponent<TapInput>().ResizeEnabled = true;
				Services.PlayerScript.GetComponent<TapInput>().MoveEnabled = true;
			}
		}
		
		/// <summary>
		/// Called when the music wraps. After Reset, loops 0 and 1 are queued, so the first wrap
		/// queues loop 2 and sets nextLoop to 3. A wrap during the rewind adds nothing, because the
		/// rewind ends by regenerating from loop 0.
		/// </summary>
		private void OnLoop()
		{
			if (reverseAnim.State != AnimationState.Playing)
            {
                AddGates(nextLoop);
				nextLoop++;
				currentLoop++;
            }
		}

		private void OnImperfectGate()
		{
			imperfectGatesCount++;
		}

		/// <summary>
		/// The record is updated and saved as soon as the running count passes it, not when the run
		/// ends.
		/// </summary>
		private void OnPerfectGate()
		{
			perfectGatesCount++;
			perfectGateCounter.GetComponent<TextMesh>().text = "" + perfectGatesCount;

			if (perfectGatesCount > perfectGatesRecordCount)
			{
				perfectGatesRecordCount = perfectGatesCount;
				PlayerPrefsManager playerPrefsManager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
				playerPrefsManager.SetInt("EndlessRecord", perfectGatesRecordCount);
				perfectGateRecord.GetComponent<TextMesh>().text = "" + perfectGatesRecordCount;
			}
		}

		/// <summary>
		/// Given to musicFade's Then in Start. It freezes player input until ReverseEffect turns it
		/// back on.
		/// </summary>
		private void OnGameEnd()
		{
			if (Services.PlayerScript.GetComponent<SwipeInput>())
			{
				Services.PlayerScript.GetComponent<SwipeInput>().ResizeEnabled = false;
				Services.PlayerScript.GetComponent<SwipeInput>().MoveEnabled = false;
			}
			if (Services.PlayerScript.GetComponent<TapInput>())
			{
				Services.PlayerScript.GetComponent<TapInput>().ResizeEnabled = false;
				Services.PlayerScript.GetComponent<TapInput>().MoveEnabled = false;
			}
		}
		
		private void OnPlayerCollide()
		{
			// Crashes during the rewind are ignored, and the Ready check makes a crash start the
			// fade and show the retry button only once.
			if (reverseAnim.State != AnimationState.Playing)
            {
                if (musicFade.State == AnimationState.Ready)
                {
				    musicFade.Play();
				    retryButton.GetComponent<SliderScript>().Activate();
                }
            }
		}

		private void Update()
		{
            // Both animations advance here by frame time; nothing else in this class calls their
            // Update.
            reverseAnim.Update(Time.deltaTime);
			musicFade.Update(Time.deltaTime);

			if (musicFade.State == AnimationState.Playing)
				Services.MusicScript.audio.pitch = musicFade.Current;
			else if (musicFade.State == AnimationState.Finished)
			{
				// Pause and Reset put the fade back to Ready, which OnPlayerCollide checks, so a
				// later crash can start it again. The pitch stays at 0 until Reset sets it to 1.
				musicFade.Pause();
				musicFade.Reset();
				Services.MusicPlayer.audio.pitch = 0;
			}

			if (reverseAnim.State == AnimationState.Playing)
			{
				Services.MusicPlayer.audio.pitch = reverseAnim.Current;

				// Random timer.
				float time = UnityEngine.Random.Range(0f, 1000f);
                // Example: a time of 125.7 gives minutes 2 and seconds 5, shown as 2:05.
                int minutes = Mathf.FloorToInt (time / 60f);
                int seconds = Mathf.FloorToInt ((time) - (minutes * 60));
                string line = string.Format("{0:0}:{1:00}", minutes, seconds);
				endlessTimer.GetComponent<TextMesh>().text = line;

				// The int overloads of Random.Range exclude the maximum, so position is 2 to 5 and
				// size is 0 to 4. Reset later restores the starting values.
				Services.PlayerScript.DesiredPosition = UnityEngine.Random.Range(2, 6);
				Services.PlayerScript.DesiredSize = UnityEngine.Random.Range(0, 5);
			}
			else
			{
				// Outside the rewind, the timer shows the song's current time as m:ss.
				float songTime = Services.MusicScript.GetTimeReal();
				int minutes = Mathf.FloorToInt (songTime / 60f);
				int seconds = Mathf.FloorToInt ((songTime) - (minutes * 60));
				string line = string.Format("{0:0}:{1:00}", minutes, seconds);
				endlessTimer.GetComponent<TextMesh>().text = line;
			}
		}

		/// <summary>
		/// Deserializes data from an .smd file and creates a template from that (fixed size) SMD map.
		/// </summary>
		/// <param name="textAsset"></param>
        public void LoadSMD(TextAsset textAsset)
		{
			if (textAsset == null)
			{
				Debug.LogError("The supplied TextAsset is null!");
                return;
			}

			// QND (Quick & Dirty) SMD file deserializer ;v)
			MemoryStream ms = new MemoryStream(textAsset.bytes);
            BinaryReader br = new BinaryReader(ms);
            ms.Seek(0, SeekOrigin.Begin);

            // The header holds four strings (title, author, music, image), each after a 16-bit
            // count, then a 32-bit BPM, a counted description and a 32-bit jump distance. These
            // values are read only to move past the header; none is stored. Counts are characters
            // in the reader's default UTF-8 decoding, not bytes.
            Int16 titleLength = IPAddress.NetworkToHostOrder(br.ReadInt16());
            string titleName = new string(br.ReadChars(titleLength));
            Int16 authorLength = IPAddress.NetworkToHostOrder(br.ReadInt16());
            string authorName = new string(br.ReadChars(authorLength));
            Int16 musicLength = IPAddress.NetworkToHostOrder(br.ReadInt16());
            string musicName = new string(br.ReadChars(musicLength));
            Int16 imageLength = IPAddress.NetworkToHostOrder(br.ReadInt16());
            string imageName = new string(br.ReadChars(imageLength));
            int beatsPerMinute = IPAddress.NetworkToHostOrder(br.ReadInt32());
            Int16 descriptionLength = IPAddress.NetworkToHostOrder(br.ReadInt16());
            string description = new string(br.ReadChars(descriptionLength));
            int jumpDistance = IPAddress.NetworkToHostOrder(br.ReadInt32());
            // Each record is a type byte, a 32-bit time, a 4-byte float speed, a 32-bit property
            // size and then the properties. Records run to the end of the stream, and a truncated
            // record makes BinaryReader throw EndOfStreamException.
            while (br.BaseStream.Position != br.BaseStream.Length)
			{
                int typeInt = (int)br.ReadByte();						// Type of entity (gate, etc) in byte format.
                int time = IPAddress.NetworkToHostOrder(br.ReadInt32());// Time of entity.
                float speed = ReadSingle(br.ReadBytes(4));	// Speed of entity. 
                int propsize = IPAddress.NetworkToHostOrder(br.ReadInt32());			// Size of extra properties that may be parsed.
                parseEntity(br, (EntityType) typeInt, time, speed, propsize);
            }
			// Sorting by time plus speed orders entries with equal time by speed. AddGates relies
			// on this order when it takes the gap to the next entry as the interval.
			template.Sort((d1, d2) => (d1.time + d1.speed).CompareTo(d2.time + d2.speed));
            print("Total gates: " + template.Count);
		}

        /// <summary>
        /// Parses an entity.
        /// </summary>
        /// <param name="br">The stream reader containing the SMD data.</param>
        /// <param name="type">The entity type</param>
        /// <param name="time">The entity's spawn time, amount of miliseconds after the song has started.</param>
        /// <param name="speed">The entity's speed. </param>
        /// <param name="propsize">Amount of bytes for the extra properties. </param>
        private void parseEntity (BinaryReader br, EntityType type, int time, float speed, int propsize)
        {
            switch (type)
            {
                // A FixedGate reads exactly two big-endian 32-bit values, center then size,
                // whatever propsize says. Its properties must be those eight bytes for the next
                // record to line up.
                case EntityType.FixedGate:
                    template.Add(new FixedGateDef
                        (
                            type,
                            time,
                            speed,
                            IPAddress.NetworkToHostOrder(br.ReadInt32()),	// Fixedgate's center position.
                            IPAddress.NetworkToHostOrder(br.ReadInt32())	// Fixedgate's size.
                        ));
                    break;
                default:
                    Debug.LogError("Could not parse entity of type " + type);
                    // Logging instead of throwing lets the rest of the file load.
                    br.ReadBytes(propsize);	// Skip the size of this entity's properties.
                    break;
            }
        }
        
        /// <summary>
        /// Swaps the four bytes in place (b0 b1 b2 b3 becomes b3 b2 b1 b0) when the host's byte
        /// order differs from the data's; littleEndian defaults to false, matching the big-endian
        /// file. The caller's array is changed.
        /// </summary>
        private static float ReadSingle(byte[] data, int offset = 0, bool littleEndian = false)
        {
            if (BitConverter.IsLittleEndian != littleEndian)
            {
                byte first = data[offset];
                data[offset] = data[offset + 3];
                data[offset + 3] = first;
                first = data[offset + 1];
                data[offset + 1] = data[offset + 2];
                data[offset + 2] = first;
            }
            return BitConverter.ToSingle(data, offset);
        }
        
        /// <summary>
        /// Update center and size with random chance of below
        /// 1: Center up by one step, or down at the top edge
        /// 2: Center down by one step, or up at the bottom edge
        /// 3: Shrink size one step if possible
        /// 4: Grow size one step if possible
        /// </summary>
        public void RandomMove(ref int size, ref int center)
        {
            // For odd sizes, size 3 gives 1 and size 5 gives 2. Size 0, which AddFixedGate passes
            // when the last def is neither gate type, also gives 0 because C# integer division
            // truncates toward zero.
            int halfSize = (size - 1) / 2;

			// The int Range excludes 5, so cases 1 to 4 each have a one-in-four chance.
			switch (UnityEngine.Random.Range(1, 5))
			{
                case 1:
                    // The center moves down instead of up when the top would pass GridHeight - 2
                    // after the step.
                    if (center + halfSize + 1 > GameScript.GridHeight - 2) center--;
                    else center++;
                    break;
                case 2:
                    if (center - halfSize - 1 < 1) center++;
                    else center--;
                    break;
                case 3:
                    // Shrinks only from size 3 upward; size 1 stays 1.
                    if (halfSize - 1 >= 0) size -= 2;
                    break;
                case 4:
                    // Sizes of 5 or more cannot grow, so the move is rerolled, and each reroll has
                    // three-in-four odds of landing on cases 1 to 3, which end it. Size 3 grows to
                    // 5 only with room on both sides; otherwise the center steps away from the
                    // blocked edge.
                    if (halfSize + 1 > 2) RandomMove(ref size, ref center);
                    else
                    {
                        if (center + halfSize + 1 > GameScript.GridHeight - 2) center--;
                        else if (center - (halfSize + 1) < 1) center++;
                        else size += 2;
                    }
                    break;
                default:
                    break;
			}
        }
		
        /// <summary>
        /// Appends a fixed gate straight to the entity controller's def list. The first def gets
        /// center 4 and size 3. Later ones start from the last def's center and size and take one
        /// RandomMove step, so gates are appended in call order, not sorted by time.
        /// </summary>
        public void AddFixedGate(int time, float speed = 0.5f)
        {
			List<BaseEntityDef> list = entityControllerScript.entityDefs;

			if (list.Count == 0)
				list.Add(new FixedGateDef(EntityType.FixedGate, time, speed, 4, 3));
			else
            {
                // Both stay 0 when the last def is neither gate type, so RandomMove starts from
                // size 0 and center 0.
                int size = 0;
                int center = 0;
                BaseEntityDef def = list[list.Count - 1];
                if (def.type == EntityType.FixedGate)
                {
                    FixedGateDef fixedGateDef = (FixedGateDef)list[list.Count - 1];
                    size = fixedGateDef.size;
                    center = fixedGateDef.center;
                }
                else if (def.type == EntityType.ClampGate)
                {
                    ClampGateDef clampGateDef = (ClampGateDef)list[list.Count - 1];
                    size = clampGateDef.size;
                    center = clampGateDef.center;
                }
                
                RandomMove(ref size, ref center);
				list.Add(new FixedGateDef(EntityType.FixedGate, time, speed, center, size));
            }
        }
		
        /// <summary>
        /// Uses the same chaining as AddFixedGate but adds a clamp gate. Fixed and clamp gates
        /// share one chain, since either type is read as the previous def.
        /// </summary>
        public void AddClampGate(int time, float clamppos, float speed = 0.5f)
        {
			List<BaseEntityDef> list = entityControllerScript.entityDefs;

			if (list.Count == 0)
				list.Add(new ClampGateDef(EntityType.ClampGate, time, speed, 4, 3, clamppos));
			else
            {
                int size = 0;
                int center = 0;
                BaseEntityDef def = list[list.Count - 1];
                if (def.type == EntityType.FixedGate)
                {
                    FixedGateDef fixedGateDef = (FixedGateDef)list[list.Count - 1];
                    size = fixedGateDef.size;
                    center = fixedGateDef.center;
                }
                else if (def.type == EntityType.ClampGate)
                {
                    ClampGateDef clampGateDef = (ClampGateDef)list[list.Count - 1];
                    size = clampGateDef.size;
                    center = clampGateDef.center;
                }

                RandomMove(ref size, ref center);
                list.Add(new ClampGateDef(EntityType.ClampGate, time, speed, center, size, clamppos));
            }
        }

        /// <summary>
        /// Adds a gate step quarters of interval in, with odds of 1 in chance. When subchance is
        /// not negative, it adds another an eighth of interval later, with odds of 1 in subchance.
        /// Range(0, 1) is 0, so a value of 1 always adds. Integer division comes first: interval
        /// 1000 and step 3 give 750 and 875; interval 10 and step 3 give 6.
        /// </summary>
        private void AddFixedGateChance(int time, int interval, int step, float speed, int chance, int subchance = -1)
        {
            if (UnityEngine.Random.Range(0, chance) == 0)
                AddFixedGate(time + interval / 4 * step, speed);
            if (subchance >= 0)
            {
                if (UnityEngine.Random.Range(0, subchance) == 0)
                    AddFixedGate(time + interval / 4 * step + interval / 8, speed);
            }
        }
        /// <summary>
        /// Adds one clamp gate step quarters in, with odds of 1 in chance.
        /// </summary>
        private void AddClampGateChance(int time, int interval, int step, float clampTime, float speed, int chance, int subchance = -1)
        {
            if (UnityEngine.Random.Range(0, chance) == 0)
                AddClampGate(time + interval / 4 * step, clampTime, speed);
        }

        /// <summary>
        /// Adds extra gates between a beat at spawnTime and the next beat, more for later loops and
        /// later template entries. Loop 2 and up fill all three quarter steps and add each
        /// eighth-step gate with one-in-two odds. In loop 0, entries before index 4 get no extras.
        /// Branches test the highest gateNum threshold first, so each entry takes one branch; for
        /// example, loop 1 entry 20 gets the first quarter and its eighth, plus the third quarter.
        /// </summary>
        private void RandomGates(int loop, int gateNum, int spawnTime, int interval, float speed)
        {
            if (loop > 1)
            {
                AddFixedGateChance(spawnTime, interval, 1, speed, 1, 2);
                AddFixedGateChance(spawnTime, interval, 2, speed, 1, 2);
                AddFixedGateChance(spawnTime, interval, 3, speed, 1, 2);
            }
            else if (loop == 1)
            {
                if (gateNum >= 32)
                {
                    AddFixedGateChance(spawnTime, interval, 1, speed, 1, 1);
                    AddFixedGateChance(spawnTime, interval, 2, speed, 1, 2);
                }
                else if (gateNum >= 16)
                {
                    AddFixedGateChance(spawnTime, interval, 1, speed, 1, 1);
                    AddFixedGateChance(spawnTime, interval, 3, speed, 1);
                }
                else if (gateNum >= 8)
                {
                    AddFixedGateChance(spawnTime, interval, 1, speed, 1, 1);
                    AddFixedGateChance(spawnTime, interval, 2, speed, 2);
                }
                else if (gateNum >= 0)
                    AddFixedGateChance(spawnTime, interval, 1, speed, 1, 2);
            }
            else if (loop == 0)
            {
                if (gateNum >= 32)
                {
                    AddFixedGateChance(spawnTime, interval, 1, speed, 1);
                    AddFixedGateChance(spawnTime, interval, 2, speed, 1);
                    // This is the only clamp gate in RandomGates: loop 0 from entry 32 on, at the
                    // third quarter, with one-in-two odds and clamp position 1.
                    AddClampGateChance(spawnTime, interval, 3, 1f, speed, 2);
                }
                else if (gateNum >= 24)
                {
                    AddFixedGateChance(spawnTime, interval, 1, speed, 1);
                    AddFixedGateChance(spawnTime, interval, 2, speed, 2);
                    AddFixedGateChance(spawnTime, interval, 3, speed, 2);
                }
                else if (gateNum >= 12)
                {
                    AddFixedGateChance(spawnTime, interval, 1, speed, 2);
                    AddFixedGateChance(spawnTime, interval, 2, speed, 2);
                }
                else if (gateNum >= 4)
                    AddFixedGateChance(spawnTime, interval, 1, speed, 1);
            }
        }
        
        /// <summary>
        /// Adds gates to the list of gates.
        /// </summary>
        /// <param name="loop">The new loop we moved into.</param>
        private void AddGates(int loop)
		{
			// SongLength is multiplied by 1000 below to match template times in milliseconds.
			float songLength = Services.MusicScript.SongLength();
            float gateSpeed = 1f;
			
			for (int i = 0; i < template.Count - 1; i++)
			{
                BaseEntityDef gDef = template[i];
				BaseEntityDef gDef2 = template[i + 1];
                
                int spawnTime = gDef.time;
                int spawnTime2 = gDef2.time;
                // Example: song length 120 and loop 2 give an offset of 240000, so a template time
                // of 1500 spawns at 241500.
                float loopTime = songLength * 1000 * loop;
                int spawnTimeTotal = (int)loopTime + spawnTime;
                int interval = spawnTime2 - spawnTime;
                
                // The beat gate goes in before its extras so they chain from it through
                // RandomMove.
                AddFixedGate(spawnTimeTotal, gateSpeed);
                
                RandomGates(loop, i, spawnTimeTotal, interval, gateSpeed);
            }
            // The last entry has no next entry to measure an interval from, so it gets only its
            // beat gate; template must hold at least one entry here.
            AddFixedGate((int)(songLength * 1000 * loop) + template[template.Count - 1].time, gateSpeed);
        }
    }
