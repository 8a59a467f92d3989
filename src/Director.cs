/*
 * Each frame this drives level pacing from the player's forward (z) position. It reports progress
 * to the combo system and statistics, and computes a difficulty that grows linearly with distance
 * and elapsed time. From that difficulty and the current segment it sets zombie density and zombie
 * difficulty. It then appends path chunks ahead of the player through Level.Field() until segments
 * run out, and closes the field at that point. Finally it measures zombie and mine pressure and
 * spawns zombies whenever pressure falls below density. The public next* fields are set just
 * before each AddChunk call, which reads them while building the chunk.
 */
using UnityEngine;
using System;

public class Director : MonoBehaviour {
	private const float minZombieDelay = 0.5f;
	private const float maxZombieDelay = 2f;
	
	/// <summary>
	/// Time.time after which a pressure-driven spawn may happen; rerolled each time it passes and
	/// pushed back by ZombieKilled.
	/// </summary>
	private float nextZombieSpawnTime;
	
	private float mineDensity = 0.1f;
	private float zombieDensity;
	private float zombieDifficulty;

	private float lastZombiePressure;
	private float lastMinePressure;
	
	[NonSerialized]
	public float nextMaxWidth = 12;
	[NonSerialized]
	public float nextMinWidth = 6;
	[NonSerialized]
	public float nextMineDensity;
	[NonSerialized]
	public float nextPowerupDensity = 0.1f;
	
	private float levelStartTime;
	[NonSerialized]
	public float progressPct;
	
	public bool generating = true;

	public int zombiesToForceSpawn = 0;
	
	void Start() {
		levelStartTime = Time.time;
		Statistics.Set(FloatStat.levelLength, GameSettings.l.LevelLength());
		Level.GetComboSystem().SetStartingDistance(GameSettings.l.LevelLength());
	}
	
	void Update() {
		if(Level.Player() == null) {
			return;
		}
		
		//Calculate player progress
		float progress = Level.Player().transform.position.z;
		// The cast truncates the remaining metres, and the value turns negative once the player
		// passes the level length.
		Level.GetComboSystem().DistanceRemainingProgress((int)(GameSettings.l.LevelLength() - progress));
		progressPct = Math.Min(progress / GameSettings.l.LevelLength(), 1);
		Level.GetComboSystem().PercentProgress(progressPct);
		
		Statistics.Max(FloatStat.distanceTraveled, progress);
		
		//Calculate generic difficulty progression PER METER
		float elapsedTime = Time.time - levelStartTime;
		//The difficulty at the player's current progress
		float difficulty = GameSettings.l.baseDifficulty + 
			GameSettings.l.difficultyPerDistance * progress +
			GameSettings.l.difficultyPerTime * elapsedTime;
		
		
		//Calculate the pressure coming from the segment we're on
		LevelSegment segment = GameSettings.g.level.SegmentAt((int)progress);
		
		//Calculate density modifiers from segments
		if(segment != null) {
			// Density scales with difficulty and is capped, e.g. modifier 0.5 plus base 1.5 at
			// difficulty 2 gives 4, unless the max is lower.
			zombieDensity = Mathf.Min((segment.zombieDensityModifier + 
				GameSettings.l.baseZombieDensity) * difficulty, 
				GameSettings.l.maxZombieDensity);
			
			// This uses last frame's pressure, because CalculateZombiePressure runs later in this
			// Update; density 3 against pressure 2 allows difficulty 1 at most.
			zombieDifficulty = Mathf.Min(new float [] {
				zombieDensity - lastZombiePressure,
				segment.maxZombieDifficulty,
				GameSettings.l.maxZombieDifficulty
			});
			
			// The flag lives on the segment object, so its instant zombies are queued once no
			// matter how many frames the player spends on it.
			if(!segment.instantZombiesSpawned) {
				zombiesToForceSpawn += segment.instantZombies;
				segment.instantZombiesSpawned = true;
			}
		}
		
		//Add chunks so the player can move forward
		int lookahead = 8;
		// Chunks are generated until they reach 8 metres past the player.
		while(generating && progress + lookahead > Level.Field().GeneratedLength()) {
			LevelSegment s = GameSettings.g.level.SegmentAt(Level.Field().GeneratedLength());
			
			// With no segment at the generated end, the end cap is added and generation stops for
			// good.
			if(s == null) {
				Level.Field().MakeEnd();
				generating = false;
				break;
			}
				
			//Calculate size
			nextMinWidth = Mathf.Max(s.minPathWidthModifier + GameSettings.g.level.pathWidthModifier, GameSettings.minPathWidth);
			nextMaxWidth = Mathf.Min(s.maxPathWidthModifier + GameSettings.g.level.pathWidthModifier, GameSettings.maxPathWidth);
			// This keeps the max width at least the min, e.g. min clamped up to 6 against a max of
			// 4 gives both 6.
			nextMaxWidth = Mathf.Max(nextMaxWidth, nextMinWidth);
				
			//Calculate density modifiers from segments
			mineDensity = Mathf.Min(new float [] {
				(s.mineDensityModifier + GameSettings.l.baseMineDensity) * difficulty,
				GameSettings.l.maxMineDensity,
				GameSettings.maxMineDensity
			});
			//Applying curve to mine density, to make initial growth steeper and then tail
			nextMineDensity = 0.6f - Mathf.Pow(0.77f-0.77f*mineDensity, 2f);
			
			// The mine curve above maps a raw density of 0 to about 0.007, 0.5 to about 0.452 and
			// 1 to 0.6.
			nextPowerupDensity = s.powerupDensityModifier * GameSettings.l.basePowerupDensity;
				
			// A segment with no positive length adds no chunk.
			if(s.length > 0) {	
				Level.Field().AddChunk(s.length, true);
			}
		}
		
		//Calculate existing pressure
		CalculateZombiePressure();
		// Pressures are measured after generation, so the mine average includes chunks added this
		// frame.
		CalculateMinePressure();
		
		// At a zombie density of 1.0 the leeway is 0.3, so pressure spawns start only below 0.7.
		float densityLeeway = zombieDensity * 0.3f;
		
		//Check the forced spawns
		//Trigger a spawn if there's pressure
		if(zombiesToForceSpawn > 0 && segment != null) {
			// Forced spawns try once per frame and are only counted down when a den actually
			// spawned; past the last segment they wait.
			bool spawned = Level.Field().SpawnZombie(Mathf.Min(segment.maxZombieDifficulty, GameSettings.l.maxZombieDifficulty));
			if(spawned) {						
				zombiesToForceSpawn = Mathf.Max(zombiesToForceSpawn - 1, 0);
			}
		}
		if(lastZombiePressure < zombieDensity - densityLeeway && Time.time > nextZombieSpawnTime) {
			Level.Field().SpawnZombie(zombieDifficulty);
		}
		// The timer is rerolled whenever it expires, whether or not a spawn happened, which spaces
		// pressure spawns 0.5 to 2 seconds apart.
		if(Time.time > nextZombieSpawnTime) {
			nextZombieSpawnTime = Time.time + UnityEngine.Random.Range(minZombieDelay, maxZombieDelay);
		}
	}
	
	public void ZombieKilled() {
		// A kill delays the next pressure spawn by a further 1 to 4 seconds.
		nextZombieSpawnTime += UnityEngine.Random.Range(minZombieDelay, maxZombieDelay) * 2;
	}
	
	void OnGUI() {
		// This is a debug overlay of the internal pacing values, drawn only when Level.DEBUGGUI is
		// set.
		if(!Level.DEBUGGUI) {
			return;
		}
		
		if(Level.Player() != null) {
			GUI.Box(new Rect(Screen.width-100,Screen.height*0.5f-80,100,20), "prog: "+(int)(Level.Player().transform.position.z)+"/"+GameSettings.g.level.LevelLength());
		}
		GUI.Box(new Rect(Screen.width-100,Screen.height*0.5f-40,100,20), "mD: "+mineDensity);
		GUI.Box(new Rect(Screen.width-100,Screen.height*0.5f-20,100,20), "zD: "+zombieDensity);
		GUI.Box(new Rect(Screen.width-100,Screen.height*0.5f    ,100,20), "zDiff: " + zombieDifficulty);
		GUI.Box(new Rect(Screen.width-100,Screen.height*0.5f+20,100,20), "mP: "+lastMinePressure);
		GUI.Box(new Rect(Screen.width-100,Screen.height*0.5f+40,100,20), "zP: "+lastZombiePressure);
		GUI.Box(new Rect(Screen.width-100,Screen.height*0.5f+80,100,20), "M: "+nextMineDensity);
		GUI.Box(new Rect(Screen.width-100,Screen.height*0.5f+100,100,20), "Zt: " + Mathf.Max(nextZombieSpawnTime - Time.time, 0));
		GUI.Box(new Rect(Screen.width-100,Screen.height*0.5f+120,100,20), "fZ: " + zombiesToForceSpawn);
	}
	
	/// <summary>
	/// The count weight is 0 and the score weight is 1, so pressure equals the summed zombieScore,
	/// e.g. scores 1, 2 and 2 give 5.
	/// </summary>
	private void CalculateZombiePressure() {
		if(Level.Player() == null) {
			return;
		}
		float zombies = 0;
		float score = 0;
		foreach(Zombie z in Level.AllZombies()) {
			zombies += 1;
			score += z.zombieScore;
		}
		
		//Zombie Pressure equation
		float instZombiePressure = zombies * 0f;
		float instScorePressure = score * 1f;
		
		float instZombie = instZombiePressure + instScorePressure;
		lastZombiePressure = instZombie;
	}
	
	private void CalculateMinePressure() {
		if(Level.Player() == null) {
			return;
		}
		// This is a height-weighted mean of MineRatio from the player's chunk to the last chunk,
		// e.g. heights 10 and 20 with ratios 0.2 and 0.5 give (2+10)/30 = 0.4.
		PathChunk current = Level.Field().GetNearestChunk(Level.Player().transform.position);
		float depth = 0;
		float minesAvg = 0;
		while(current != null) {
			depth += current.boundingRect.height;
			minesAvg += current.MineRatio() * current.boundingRect.height;
			current = Level.Field().GetForwardChunk(current);
		}
		minesAvg = minesAvg / depth;
		
		float currMinePressure = minesAvg * 1;
		lastMinePressure = currMinePressure;
	}
}
