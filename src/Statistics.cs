/*
 * Keeps per-level and cumulative game statistics in two static instances: Level, which BeginLevel
 * replaces at each level start, and Global, which the first EndLevel creates and which is then
 * kept. Gameplay code updates Level through static helpers that index its dictionaries by IntStat
 * or FloatStat. EndLevel awards stars, records bests for the P and S level IDs, merges chosen
 * Level values into Global by sum, max, min or running average, posts some totals through
 * Kongregate.SubmitStat, and marks Level as accounted. SaveStat merges one int stat into
 * PlayerPrefs by its mixType. Calls must run BeginLevel, then the updates, then EndLevel.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One instance holds a complete set of stats, split into an int dictionary and a float dictionary.
/// The same class serves as the per-level record (Level) and as the running totals (Global), so
/// both always start with the same keys and start values from the constructor.
/// </summary>
public class Statistics
{
	/// <summary>
	/// Set to true only on the Level instance, as the last step of EndLevel. BeginLevel reads it to
	/// detect a level that was replaced before its numbers were merged into Global. If EndLevel
	/// throws partway through, this flag stays false.
	/// </summary>
	private bool accounted = false;
	/// <summary>
	/// Keyed by IntStat. Every key that the helpers use must be added in the constructor, because
	/// the indexer on a Dictionary throws KeyNotFoundException for a missing key.
	/// </summary>
	private Dictionary<IntStat, Stat> intStats;
	/// <summary>
	/// Keyed by FloatStat, filled in the constructor in the same way as intStats.
	/// </summary>
	private Dictionary<FloatStat, Stat> floatStats;

	/// <summary>
	/// The stats of the level in progress. Every update helper and every Join helper dereferences
	/// this field, so using them before the first BeginLevel throws a NullReferenceException.
	/// </summary>
	public static Statistics Level = null;
	/// <summary>
	/// Cumulative stats that each EndLevel merges into. EndLevel creates this instance on its first
	/// call, so it starts from the constructor defaults and keeps growing for as long as the static
	/// field lives.
	/// </summary>
	public static Statistics Global = null;

	/// <summary>
	/// Builds every stat at its start value. Each name comes from Enum.GetName, so a stat's name
	/// matches its enum member exactly, and SaveStat uses that name as the PlayerPrefs key. Start
	/// values are chosen for how the stat is later combined: 0 for counts and maxima, a very large
	/// number for minima so the first real value wins, and -1 for running averages, whose first
	/// Average call has count 0 and so gives the old value no weight.
	/// </summary>
	public Statistics()
	{
		intStats = new Dictionary<IntStat, Stat>();
		floatStats = new Dictionary<FloatStat, Stat>();
		// LEVEL STATS
		// initialize to 0
		intStats[IntStat.ticks] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.ticks), 0, false);
		// Each spawn counter starts at 0. EndLevel folds these into Global with JoinSum, so Global
		// holds the total across all ended levels.
		intStats[IntStat.zombiesSpawned] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.zombiesSpawned), 0, false);
		intStats[IntStat.rabbitsSpawned] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.rabbitsSpawned), 0, false);
		intStats[IntStat.foxesSpawned] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.foxesSpawned), 0, false);
		intStats[IntStat.wolvesSpawned] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.wolvesSpawned), 0, false);
		intStats[IntStat.snailsSpawned] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.snailsSpawned), 0, false);
		intStats[IntStat.bearsSpawned] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.bearsSpawned), 0, false);
		intStats[IntStat.mushroomsSpawned] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.mushroomsSpawned), 0, false);
		intStats[IntStat.treesSpawned] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.treesSpawned), 0, false);
		// initialize to 0 and submit on change
		intStats[IntStat.zombiesKilled] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.zombiesKilled), 0, true, false, true);
		// This and zombiesKilled pass the same three flags as the other stats under the 'submit on
		// change' comments. EndLevel merges this stat with JoinMax, not JoinSum, so Global keeps
		// the best single-level value.
		intStats[IntStat.zombiesKilledInARow] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.zombiesKilledInARow), 0, true, false, true);
		intStats[IntStat.rabbitsKilled] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.rabbitsKilled), 0, false);
		intStats[IntStat.foxesKilled] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.foxesKilled), 0, false);
		intStats[IntStat.wolvesKilled] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.wolvesKilled), 0, false);
		intStats[IntStat.snailsKilled] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.snailsKilled), 0, false);
		intStats[IntStat.bearsKilled] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.bearsKilled), 0, false);
		intStats[IntStat.mushroomsKilled] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.mushroomsKilled), 0, false);
		intStats[IntStat.treesKilled] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.treesKilled), 0, false);
		// Passes false for the third flag, unlike zombiesKilled, but passes the same fifth flag.
		intStats[IntStat.zombiesKilledByMines] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.zombiesKilledByMines), 0, false, false, true);
		// initialize to high value
		floatStats[FloatStat.minClosestZombieRange] = Stat.Float(System.Enum.GetName(typeof(FloatStat), FloatStat.minClosestZombieRange), 99999999f, false);
		// Starts at -1, like the other average stats below. A first Average call with count 0
		// computes (-1*0 + val)/1, which is simply val.
		floatStats[FloatStat.averageClosestZombieRange] = Stat.Float(System.Enum.GetName(typeof(FloatStat), FloatStat.averageClosestZombieRange), -1f, false);
		// initialize to 0
		intStats[IntStat.minesGenerated] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.minesGenerated), 0, false, false, true);
		// Per-level mine counters. EndLevel reads minesCleared against minesGenerated to grade
		// Puzzle levels.
		intStats[IntStat.minesFlagged] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.minesFlagged), 0, false, false, true);
		intStats[IntStat.minesDetonated] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.minesDetonated), 0, false, false, true);
		intStats[IntStat.minesRevealed] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.minesRevealed), 0, false, false, true);
		// initialize to 0 and submit on change
		intStats[IntStat.minesCleared] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.minesCleared), 0, true, false, true);
		// initialize to 0
		intStats[IntStat.highestNumberSolved] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.highestNumberSolved), 0, false);
		// initialize to 0
		intStats[IntStat.powerupsSpawned] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.powerupsSpawned), 0, false, false, true);
		// Powerup counters are summed into Global. The individual powerup kinds below are tracked
		// separately from these totals.
		intStats[IntStat.powerupsCollected] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.powerupsCollected), 0, false, false, true);
		intStats[IntStat.powerupsUsed] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.powerupsUsed), 0, false, false, true);
		// initialize to 0
		intStats[IntStat.shotgunSpawned] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.shotgunSpawned), 0, false);
		// Shotgun counts; the 'most with one' stat below is merged with JoinMax, while the kill
		// total is summed.
		intStats[IntStat.shotgunCollected] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.shotgunCollected), 0, false);
		intStats[IntStat.shotgunUsed] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.shotgunUsed), 0, false);
		// initialize to 0 and submit on change
		intStats[IntStat.zombiesKilledWithShotgun] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.zombiesKilledWithShotgun), 0, true, false, true);
		// Best single-shot kill count within the level. Max(IntStat, int) is the helper that keeps
		// it at the highest value seen.
		intStats[IntStat.mostZombiesKilledWithOneShotgun] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.mostZombiesKilledWithOneShotgun), 0, false);
		// initialize to 0
		intStats[IntStat.lureSpawned] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.lureSpawned), 0, false);
		// Lure counters follow the same spawned/collected/used pattern as the shotgun stats.
		intStats[IntStat.lureCollected] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.lureCollected), 0, false);
		intStats[IntStat.lureUsed] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.lureUsed), 0, false);
		// initialize to 0 and submit on change
		intStats[IntStat.zombiesKilledWithLure] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.zombiesKilledWithLure), 0, true, false, true);
		// Merged into Global with JoinMax in EndLevel.
		intStats[IntStat.mostZombiesKilledWithOneLure] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.mostZombiesKilledWithOneLure), 0, false);
		// initialize to 0
		intStats[IntStat.revealerSpawned] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.revealerSpawned), 0, false);
		// Revealer counts. EndLevel merges the collected and used counts into Global with JoinSum.
		intStats[IntStat.revealerCollected] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.revealerCollected), 0, false);
		intStats[IntStat.revealerUsed] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.revealerUsed), 0, false);
		// initialize to 0
		intStats[IntStat.invincibleSpawned] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.invincibleSpawned), 0, false);
		// Invincible counts. EndLevel merges the collected and used counts and the kill counts
		// into Global.
		intStats[IntStat.invincibleCollected] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.invincibleCollected), 0, false);
		intStats[IntStat.invincibleUsed] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.invincibleUsed), 0, false);
		intStats[IntStat.zombiesKilledWithInvincible] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.zombiesKilledWithInvincible), 0, false);
		intStats[IntStat.mostZombiesKilledWithOneInvincible] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.mostZombiesKilledWithOneInvincible), 0, false);
		// initialize to 0
		intStats[IntStat.bombSpawned] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.bombSpawned), 0, false);
		// Bomb counts. EndLevel sums collected and used counts and the kill total, and keeps the
		// best single bomb with JoinMax.
		intStats[IntStat.bombCollected] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.bombCollected), 0, false);
		intStats[IntStat.bombUsed] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.bombUsed), 0, false);
		// initialize to 0 and submit on change
		intStats[IntStat.zombiesKilledWithBombs] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.zombiesKilledWithBombs), 0, true, false, true);
		intStats[IntStat.mostZombiesKilledWithOneBomb] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.mostZombiesKilledWithOneBomb), 0, false);
		// Mines set off by bombs, summed into Global in EndLevel.
		intStats[IntStat.minesDetonatedWithBombs] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.minesDetonatedWithBombs), 0, false);
		// Health pickups. EndLevel merges the collected and used counts into Global with JoinSum.
		intStats[IntStat.healthSpawned] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.healthSpawned), 0, false);
		intStats[IntStat.healthCollected] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.healthCollected), 0, false);
		intStats[IntStat.healthUsed] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.healthUsed), 0, false);
		// initialize to 0
		floatStats[FloatStat.startTime] = Stat.Float(System.Enum.GetName(typeof(FloatStat), FloatStat.startTime), 0f, false);
		// Seconds for the level. EndLevel divides it by levelLength to grade Speed levels and
		// rounds it into the BestTime stats.
		floatStats[FloatStat.elapsedTime] = Stat.Float(System.Enum.GetName(typeof(FloatStat), FloatStat.elapsedTime), 0f, false);
		// initialize to -1
		floatStats[FloatStat.averageElapsedTime] = Stat.Float(System.Enum.GetName(typeof(FloatStat), FloatStat.averageElapsedTime), -1f, false);
		// initialize to 0
		floatStats[FloatStat.distanceTraveled] = Stat.Float(System.Enum.GetName(typeof(FloatStat), FloatStat.distanceTraveled), 0f, false);
		// Used as the denominator of the Speed star ratio, so its value sets the scale of the
		// thresholds there.
		floatStats[FloatStat.levelLength] = Stat.Float(System.Enum.GetName(typeof(FloatStat), FloatStat.levelLength), 0f, false);
		// Both multiplier records are kept at their highest with JoinMax when merged into Global.
		intStats[IntStat.highestMineMultiplier] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.highestMineMultiplier), 0, false);
		// Same start value and merge rule as highestMineMultiplier.
		intStats[IntStat.highestZombieMultiplier] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.highestZombieMultiplier), 0, false);
		// initialize to 0
		intStats[IntStat.tilesGenerated] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.tilesGenerated), 0, false);
		// Tile counters, summed into Global.
		intStats[IntStat.tilesRevealed] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.tilesRevealed), 0, false);
		// initialize to 999999
		intStats[IntStat.minHitPoints] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.minHitPoints), 999999, false);
		// initialize to -1
		floatStats[FloatStat.averageHitPoints] = Stat.Float(System.Enum.GetName(typeof(FloatStat), FloatStat.averageHitPoints), -1, false);
		// initialize to 0
		intStats[IntStat.hits] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.hits), 0, false, false, true);
		// The total hits stat above is what the star grading reads; these per-source counts only
		// feed the Global sums.
		intStats[IntStat.hitsByZombie] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.hitsByZombie), 0, false);
		// Same start value and merge rule as hitsByZombie.
		intStats[IntStat.hitsByMine] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.hitsByMine), 0, false);
		// Same start value and merge rule as hitsByZombie.
		intStats[IntStat.hitsByMineRadius] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.hitsByMineRadius), 0, false);
		// Same start value and merge rule as hitsByZombie.
		intStats[IntStat.hitsByBomb] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.hitsByBomb), 0, false);
		// Same start value and merge rule as hitsByZombie.
		intStats[IntStat.hitsByRabbit] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.hitsByRabbit), 0, false);
		// Same start value and merge rule as hitsByZombie.
		intStats[IntStat.hitsBySnail] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.hitsBySnail), 0, false);
		// Same start value and merge rule as hitsByZombie.
		intStats[IntStat.hitsByBear] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.hitsByBear), 0, false);
		// Same start value and merge rule as hitsByZombie.
		intStats[IntStat.hitsByFox] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.hitsByFox), 0, false);
		// Same start value and merge rule as hitsByZombie.
		intStats[IntStat.hitsByWolf] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.hitsByWolf), 0, false);
		// Same start value and merge rule as hitsByZombie.
		intStats[IntStat.hitsByMushroom] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.hitsByMushroom), 0, false);
		// Same start value and merge rule as hitsByZombie.
		intStats[IntStat.hitsByTree] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.hitsByTree), 0, false);
		// initialize to 0
		intStats[IntStat.deaths] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.deaths), 0, false, false, true);
		// Death counters by cause; each one is summed into Global in EndLevel.
		intStats[IntStat.deathsByZombie] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.deathsByZombie), 0, false, false, true);
		// Same start value and merge rule as deathsByZombie.
		intStats[IntStat.deathsByMine] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.deathsByMine), 0, false, false, true);
		// Same start value and merge rule as deathsByZombie.
		intStats[IntStat.deathsByMineRadius] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.deathsByMineRadius), 0, false, false, true);
		// Same start value and merge rule as deathsByZombie.
		intStats[IntStat.deathsByBomb] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.deathsByBomb), 0, false);
		// Same start value and merge rule as deathsByZombie.
		intStats[IntStat.deathsByRabbit] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.deathsByRabbit), 0, false, false, true);
		// Same start value and merge rule as deathsByZombie.
		intStats[IntStat.deathsBySnail] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.deathsBySnail), 0, false, false, true);
		// Same start value and merge rule as deathsByZombie.
		intStats[IntStat.deathsByBear] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.deathsByBear), 0, false, false, true);
		// Same start value and merge rule as deathsByZombie.
		intStats[IntStat.deathsByFox] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.deathsByFox), 0, false, false, true);
		// Same start value and merge rule as deathsByZombie.
		intStats[IntStat.deathsByWolf] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.deathsByWolf), 0, false, false, true);
		// Same start value and merge rule as deathsByZombie.
		intStats[IntStat.deathsByMushroom] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.deathsByMushroom), 0, false, false, true);
		// Same start value and merge rule as deathsByZombie.
		intStats[IntStat.deathsByTree] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.deathsByTree), 0, false);
		// initialize to -1
		floatStats[FloatStat.averageFramerate] = Stat.Float(System.Enum.GetName(typeof(FloatStat), FloatStat.averageFramerate), -1f, false);
		// initialize to really high value
		floatStats[FloatStat.minimumFramerate] = Stat.Float(System.Enum.GetName(typeof(FloatStat), FloatStat.minimumFramerate), 999999999, false);
		// Starts at 0 so the first Max call always raises it. The minimum above starts high for
		// the mirror reason, and both are merged into Global with JoinMax and JoinMin.
		floatStats[FloatStat.maximumFramerate] = Stat.Float(System.Enum.GetName(typeof(FloatStat), FloatStat.maximumFramerate), 0, false);
		// initialize to 0
		intStats[IntStat.slowFrames] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.slowFrames), 0, false);
		// Frame counters, summed into Global.
		intStats[IntStat.totalFrames] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.totalFrames), 0, false);
		// Load counters, summed into Global; loadTime is a plain sum as well.
		intStats[IntStat.levelLoaded] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelLoaded), 0, false, false, true);
		floatStats[FloatStat.loadTime] = Stat.Float(System.Enum.GetName(typeof(FloatStat), FloatStat.loadTime), 0f, false);
		// initialize to -1
		floatStats[FloatStat.averageLoadTime] = Stat.Float(System.Enum.GetName(typeof(FloatStat), FloatStat.averageLoadTime), -1, false);
		// initialize to 0
		intStats[IntStat.levelStarted] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelStarted), 0, false, false, true);
		// levelEnded is summed into Global after the elapsed-time average has already used
		// Global's count, so that average sees the number of levels ended before this one.
		intStats[IntStat.levelEnded] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelEnded), 0, false, false, true);
		// EndLevel compares this to exactly 1 to decide whether the level counts as completed. Any
		// other value, including 0 from the constructor, earns one star.
		intStats[IntStat.levelCompleted] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelCompleted), 0, false, false, true);
		// initialize to 0
		intStats[IntStat.totalActions] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.totalActions), 0, false);
		// Action-rate stats. Of these, only totalActions is merged into Global in EndLevel.
		floatStats[FloatStat.actionsPerMinute] = Stat.Float(System.Enum.GetName(typeof(FloatStat), FloatStat.actionsPerMinute), 0f, false);
		// Same start value as actionsPerMinute; EndLevel does not merge it into Global.
		floatStats[FloatStat.apmAtDeath] = Stat.Float(System.Enum.GetName(typeof(FloatStat), FloatStat.apmAtDeath), 0f, false);
		// Same start value as actionsPerMinute; EndLevel does not merge it into Global.
		floatStats[FloatStat.apmToPressureRatio] = Stat.Float(System.Enum.GetName(typeof(FloatStat), FloatStat.apmToPressureRatio), 0f, false);
		// initialize to -1
		floatStats[FloatStat.averagePressure] = Stat.Float(System.Enum.GetName(typeof(FloatStat), FloatStat.averagePressure), -1f, false);
		// initialize to 0
		floatStats[FloatStat.maxPressure] = Stat.Float(System.Enum.GetName(typeof(FloatStat), FloatStat.maxPressure), 0f, false);
		// initialize to 0
		intStats[IntStat.objectivesSpawned] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.objectivesSpawned), 0, false);
		// Objective counters, summed into Global.
		intStats[IntStat.objectivesCollected] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.objectivesCollected), 0, false);
		// initialize to 0
		intStats[IntStat.nearbyMinesAtDeath] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.nearbyMinesAtDeath), 0, false);
		// Snapshot counts taken at death. EndLevel does not merge any of these into Global.
		intStats[IntStat.nearbyZombiesAtDeath] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.nearbyZombiesAtDeath), 0, false);
		// Same start value as nearbyZombiesAtDeath.
		intStats[IntStat.nearbyFoxesAtDeath] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.nearbyFoxesAtDeath), 0, false);
		// Same start value as nearbyZombiesAtDeath.
		intStats[IntStat.nearbyRabbitsAtDeath] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.nearbyRabbitsAtDeath), 0, false);
		// Same start value as nearbyZombiesAtDeath.
		intStats[IntStat.nearbyWolvesAtDeath] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.nearbyWolvesAtDeath), 0, false);
		// Same start value as nearbyZombiesAtDeath.
		intStats[IntStat.nearbyBearsAtDeath] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.nearbyBearsAtDeath), 0, false);
		// Same start value as nearbyZombiesAtDeath.
		intStats[IntStat.nearbyMushroomsAtDeath] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.nearbyMushroomsAtDeath), 0, false);
		// Same start value as nearbyZombiesAtDeath.
		intStats[IntStat.nearbySnailsAtDeath] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.nearbySnailsAtDeath), 0, false);
		// Same start value as nearbyZombiesAtDeath.
		intStats[IntStat.nearbyTreesAtDeath] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.nearbyTreesAtDeath), 0, false);
		// Same start value as nearbyZombiesAtDeath.
		intStats[IntStat.pathWidthAtDeath] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.pathWidthAtDeath), 0, false);
		// initialize to 0
		intStats[IntStat.totalScoreAttained] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.totalScoreAttained), 0, false);
		// initialize to 0 and submit on change
		intStats[IntStat.highestScoreAttained] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.highestScoreAttained), 0, true, false, true);
		// initialize to 0
		intStats[IntStat.stars] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.stars), 0, false, false, true);
		// USER STATS
		// initialize to 0
		intStats[IntStat.classicLevelCompleted] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.classicLevelCompleted), 0, false);
		// pathological
		intStats[IntStat.levelP1Completed] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelP1Completed), 0, true);
		// The best stats pass true for the first two flags. Their mixType is set right after
		// creation, because SaveStat reads it to decide how a new value combines with the one
		// already saved.
		intStats[IntStat.levelP1BestStars] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelP1BestStars), 0, true, true);
		// With Max, SaveStat keeps the larger of the saved and new values; for example, saved 4
		// stars and new 3 stays 4.
		intStats[IntStat.levelP1BestStars].mixType = Stat.MixType.Max;
		// Same flags and Max mix as levelP1BestStars; EndLevel stores minesCleared here.
		intStats[IntStat.levelP1BestMines] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelP1BestMines), 0, true, true);
		// Max mix, so SaveStat keeps the larger mine count.
		intStats[IntStat.levelP1BestMines].mixType = Stat.MixType.Max;
		// P2 repeats the P1 pattern.
		intStats[IntStat.levelP2Completed] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelP2Completed), 0, true);
		// Same flags as levelP1BestStars.
		intStats[IntStat.levelP2BestStars] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelP2BestStars), 0, true, true);
		// Max mix, as for levelP1BestStars.
		intStats[IntStat.levelP2BestStars].mixType = Stat.MixType.Max;
		// Same flags as levelP1BestMines.
		intStats[IntStat.levelP2BestMines] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelP2BestMines), 0, true, true);
		// Max mix, as for levelP1BestMines.
		intStats[IntStat.levelP2BestMines].mixType = Stat.MixType.Max;
		// P3 repeats the P1 pattern.
		intStats[IntStat.levelP3Completed] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelP3Completed), 0, true);
		// Same flags as levelP1BestStars.
		intStats[IntStat.levelP3BestStars] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelP3BestStars), 0, true, true);
		// Max mix, as for levelP1BestStars.
		intStats[IntStat.levelP3BestStars].mixType = Stat.MixType.Max;
		// Same flags as levelP1BestMines.
		intStats[IntStat.levelP3BestMines] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelP3BestMines), 0, true, true);
		// Max mix, as for levelP1BestMines.
		intStats[IntStat.levelP3BestMines].mixType = Stat.MixType.Max;
		// P4 repeats the P1 pattern.
		intStats[IntStat.levelP4Completed] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelP4Completed), 0, true);
		// Same flags as levelP1BestStars.
		intStats[IntStat.levelP4BestStars] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelP4BestStars), 0, true, true);
		// Max mix, as for levelP1BestStars.
		intStats[IntStat.levelP4BestStars].mixType = Stat.MixType.Max;
		// Same flags as levelP1BestMines.
		intStats[IntStat.levelP4BestMines] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelP4BestMines), 0, true, true);
		// Max mix, as for levelP1BestMines.
		intStats[IntStat.levelP4BestMines].mixType = Stat.MixType.Max;
		// speed
		intStats[IntStat.levelS1Completed] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelS1Completed), 0, true);
		// Speed levels track best stars with Max, like the P levels.
		intStats[IntStat.levelS1BestStars] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelS1BestStars), 0, true, true);
		// Max mix, as for levelP1BestStars.
		intStats[IntStat.levelS1BestStars].mixType = Stat.MixType.Max;
		// Starts at 9999 and uses MixType.Min, so any real rounded time below 9999 replaces it
		// when SaveStat combines the values.
		intStats[IntStat.levelS1BestTime] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelS1BestTime), 9999, true, true);
		// With Min, SaveStat keeps the smaller time; for example, saved 95 and new 88 gives 88.
		intStats[IntStat.levelS1BestTime].mixType = Stat.MixType.Min;
		// S2 repeats the S1 pattern.
		intStats[IntStat.levelS2Completed] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelS2Completed), 0, true);
		// Same flags and Max mix as levelS1BestStars.
		intStats[IntStat.levelS2BestStars] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelS2BestStars), 0, true, true);
		// Max mix, as for levelS1BestStars.
		intStats[IntStat.levelS2BestStars].mixType = Stat.MixType.Max;
		// Same 9999 start and Min mix as levelS1BestTime.
		intStats[IntStat.levelS2BestTime] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelS2BestTime), 9999, true, true);
		// Min mix, as for levelS1BestTime.
		intStats[IntStat.levelS2BestTime].mixType = Stat.MixType.Min;
		// S3 repeats the S1 pattern.
		intStats[IntStat.levelS3Completed] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelS3Completed), 0, true);
		// Same flags and Max mix as levelS1BestStars.
		intStats[IntStat.levelS3BestStars] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelS3BestStars), 0, true, true);
		// Max mix, as for levelS1BestStars.
		intStats[IntStat.levelS3BestStars].mixType = Stat.MixType.Max;
		// Same 9999 start and Min mix as levelS1BestTime.
		intStats[IntStat.levelS3BestTime] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelS3BestTime), 9999, true, true);
		// Min mix, as for levelS1BestTime.
		intStats[IntStat.levelS3BestTime].mixType = Stat.MixType.Min;
		// S4 repeats the S1 pattern.
		intStats[IntStat.levelS4Completed] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelS4Completed), 0, true);
		// Same flags and Max mix as levelS1BestStars.
		intStats[IntStat.levelS4BestStars] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelS4BestStars), 0, true, true);
		// Max mix, as for levelS1BestStars.
		intStats[IntStat.levelS4BestStars].mixType = Stat.MixType.Max;
		// Same 9999 start and Min mix as levelS1BestTime.
		intStats[IntStat.levelS4BestTime] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.levelS4BestTime), 9999, true, true);
		// Min mix, as for levelS1BestTime.
		intStats[IntStat.levelS4BestTime].mixType = Stat.MixType.Min;
		// other
		intStats[IntStat.uniqueLevelsCompleted] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.uniqueLevelsCompleted), 0, false);
		// The farthest-level stats are merged into Global with JoinMax, so Global holds the
		// highest value any level reported.
		intStats[IntStat.farthestLevelStarted] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.farthestLevelStarted), 0, false);
		// Same start value and JoinMax merge as farthestLevelStarted.
		intStats[IntStat.farthestLevelFinish] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.farthestLevelFinish), 0, false);
		// Same start value and JoinMax merge as farthestLevelStarted.
		intStats[IntStat.farthestLevelStartedOnEasy] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.farthestLevelStartedOnEasy), 0, false);
		// Same start value and JoinMax merge as farthestLevelStarted.
		intStats[IntStat.farthestLevelReachedOnEasy] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.farthestLevelReachedOnEasy), 0, false);
		// Same start value and JoinMax merge as farthestLevelStarted.
		intStats[IntStat.farthestLevelStartedOnMedium] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.farthestLevelStartedOnMedium), 0, false);
		// Same start value and JoinMax merge as farthestLevelStarted.
		intStats[IntStat.farthestLevelReachedOnMedium] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.farthestLevelReachedOnMedium), 0, false);
		// Same start value and JoinMax merge as farthestLevelStarted.
		intStats[IntStat.farthestLevelStartedOnHard] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.farthestLevelStartedOnHard), 0, false);
		// Same start value and JoinMax merge as farthestLevelStarted.
		intStats[IntStat.farthestLevelReachedOnHard] = Stat.Int(System.Enum.GetName(typeof(IntStat), IntStat.farthestLevelReachedOnHard), 0, false);
	}

	// Should be called when a level begins.
	public static void BeginLevel()
	{
		// On the very first call Level is null and nothing is logged. Otherwise, a Level that
		// EndLevel never finished is only reported here: it is still replaced, and its numbers
		// never reach Global.
		if (Level != null && !Level.accounted)
		{
			Debug.LogError("New level started before the old one was closed!!");
		}
		// A fresh instance resets every level stat to its constructor start value.
		Level = new Statistics();
		// Logs a play event with Playtomic after the new Level exists.
		Playtomic.Log.Play();
	}

	// Should be called when a level ends.
	public static void EndLevel()
	{
		// Global is created lazily here, so every Join call below can dereference it. It starts
		// from the same defaults as a fresh level.
		if (Global == null)
		{
			Global = new Statistics();
		}
		
		// GRANT PROGRESS BASED ON CUMULATIVE PERFORMANCE INC LEVEL
		if(LevelGet(IntStat.levelCompleted)==1)
		{
			// Only Puzzle and Speed kinds are graded. A completed level of any other kind skips
			// both branches and keeps stars at the constructor value 0.
			if(GameSettings.l.kind == GameSettings.LevelSettings.Kind.Puzzle) // PATHOLOGICAL
			{
				// Casting to float forces float division of cleared by generated. Example: 19 of
				// 20 cleared gives 0.95, which fails the 0.99 test; with 2 hits, the next test
				// (above 0.6, at most 3 hits) gives 4 stars. With 0 mines generated and 0 cleared
				// the ratio is NaN, every comparison is false, and the result is 2 stars.
				if((float)LevelGet(IntStat.minesCleared)/LevelGet(IntStat.minesGenerated) > 0.99f && LevelGet(IntStat.hits) <= 1)
				{
					Set(IntStat.stars, 5);
				}
				else if((float)LevelGet(IntStat.minesCleared)/LevelGet(IntStat.minesGenerated) > 0.6f && LevelGet(IntStat.hits) <= 3)
				{
					// Both conditions must hold at each tier, so a high clear ratio with too many
					// hits drops to a lower tier.
					Set(IntStat.stars, 4);
				}
				else if((float)LevelGet(IntStat.minesCleared)/LevelGet(IntStat.minesGenerated) > 0.3f && LevelGet(IntStat.hits) <= 6)
				{
					// Last graded tier; anything worse still earns 2 stars because the level was
					// completed.
					Set(IntStat.stars, 3);
				}
				else
				{
					// A completed Puzzle level never earns fewer than 2 stars.
					Set(IntStat.stars, 2);	
				}
			}
			else if(GameSettings.l.kind == GameSettings.LevelSettings.Kind.Speed) // SPEED
			{
				// A lower ratio of elapsedTime to levelLength is better. Example: 50 over 40 gives
				// 1.25, which fails the 1.1 test; with 0 hits, the next test (under 2, at most 3
				// hits) gives 4 stars. If levelLength is 0 and elapsedTime is positive, the ratio
				// is infinity and only the 2-star fallback applies.
				if(LevelGet(FloatStat.elapsedTime)/LevelGet(FloatStat.levelLength) < 1.1f && LevelGet(IntStat.hits) <= 1)
				{
					Set(IntStat.stars, 5);
				}
				else if(LevelGet(FloatStat.elapsedTime)/LevelGet(FloatStat.levelLength) < 2 && LevelGet(IntStat.hits) <= 3)
				{
					Set(IntStat.stars, 4);
				}
				else if(LevelGet(FloatStat.elapsedTime)/LevelGet(FloatStat.levelLength) < 4 && LevelGet(IntStat.hits) <= 6)
				{
					Set(IntStat.stars, 3);
				}
				else
				{
					Set(IntStat.stars, 2);	
				}
			}
		}
		else // level not completed earns one star
		{
			// Set calls Submit on the stars stat, as it does for the Set calls above.
			Set(IntStat.stars, 1);
		}
		
		// Handles the P level IDs; any ID with no matching case changes nothing here.
		if (LevelGet(IntStat.levelCompleted) == 1)
		{
			// update completed levels
			switch (GameSettings.l.LEVELID)
			{
				case "P1":
					// In the fresh Level this count goes from 0 to 1. The running count comes from
					// the JoinSum of levelP1Completed further down.
					Increment(IntStat.levelP1Completed);
					// The stars value was set just above, so the star grading must run before this
					// block.
					Set(IntStat.levelP1BestStars, LevelGet(IntStat.stars));
					// Stores this level's mines cleared; keeping the best across runs depends on
					// the Max mixType set in the constructor.
					Set(IntStat.levelP1BestMines, LevelGet(IntStat.minesCleared));
					Debug.Log(string.Format("{0} completed. BestStars: {1} BestMines: {2}", Statistics.LevelGet(IntStat.levelP1Completed), Statistics.LevelGet(IntStat.levelP1BestStars), Statistics.LevelGet(IntStat.levelP1BestMines)));
					break;
				case "P2":
					Increment(IntStat.levelP2Completed);
					Set(IntStat.levelP2BestStars, LevelGet(IntStat.stars));
					Set(IntStat.levelP2BestMines, LevelGet(IntStat.minesCleared));
					Debug.Log(string.Format("{0} completed. BestStars: {1} BestMines: {2}", Statistics.LevelGet(IntStat.levelP2Completed), Statistics.LevelGet(IntStat.levelP2BestStars), Statistics.LevelGet(IntStat.levelP2BestMines)));
					break;
				case "P3":
					Increment(IntStat.levelP3Completed);
					Set(IntStat.levelP3BestStars, LevelGet(IntStat.stars));
					Set(IntStat.levelP3BestMines, LevelGet(IntStat.minesCleared));
					Debug.Log(string.Format("{0} completed. BestStars: {1} BestMines: {2}", Statistics.LevelGet(IntStat.levelP3Completed), Statistics.LevelGet(IntStat.levelP3BestStars), Statistics.LevelGet(IntStat.levelP3BestMines)));
					break;
				case "P4":
					Increment(IntStat.levelP4Completed);
					Set(IntStat.levelP4BestStars, LevelGet(IntStat.stars));
					Set(IntStat.levelP4BestMines, LevelGet(IntStat.minesCleared));
					Debug.Log(string.Format("{0} completed. BestStars: {1} BestMines: {2}", Statistics.LevelGet(IntStat.levelP4Completed), Statistics.LevelGet(IntStat.levelP4BestStars), Statistics.LevelGet(IntStat.levelP4BestMines)));
					break;
			}
		}
		
		// The same completion test, this time for the S level IDs.
		if (LevelGet(IntStat.levelCompleted) == 1)
		{
			// update completed levels
			switch (GameSettings.l.LEVELID)
			{
				case "S1":
					Increment(IntStat.levelS1Completed);
					Set(IntStat.levelS1BestStars, LevelGet(IntStat.stars));
					// Mathf.RoundToInt rounds to the nearest integer and sends exact halves to the
					// even neighbour, so 12.5 seconds is stored as 12 and 13.5 as 14.
					Set(IntStat.levelS1BestTime, Mathf.RoundToInt(LevelGet(FloatStat.elapsedTime)));
					Debug.Log(string.Format("{0} completed. BestStars: {1} BestTime: {2}", Statistics.LevelGet(IntStat.levelS1Completed), Statistics.LevelGet(IntStat.levelS1BestStars), Statistics.LevelGet(IntStat.levelS1BestTime)));
					break;
				case "S2":
					Increment(IntStat.levelS2Completed);
					Set(IntStat.levelS2BestStars, LevelGet(IntStat.stars));
					Set(IntStat.levelS2BestTime, Mathf.RoundToInt(LevelGet(FloatStat.elapsedTime)));
					Debug.Log(string.Format("{0} completed. BestStars: {1} BestTime: {2}", Statistics.LevelGet(IntStat.levelS2Completed), Statistics.LevelGet(IntStat.levelS2BestStars), Statistics.LevelGet(IntStat.levelS2BestTime)));
					break;
				case "S3":
					Increment(IntStat.levelS3Completed);
					Set(IntStat.levelS3BestStars, LevelGet(IntStat.stars));
					Set(IntStat.levelS3BestTime, Mathf.RoundToInt(LevelGet(FloatStat.elapsedTime)));
					Debug.Log(string.Format("{0} completed. BestStars: {1} BestTime: {2}", Statistics.LevelGet(IntStat.levelS3Completed), Statistics.LevelGet(IntStat.levelS3BestStars), Statistics.LevelGet(IntStat.levelS3BestTime)));
					break;
				case "S4":
					Increment(IntStat.levelS4Completed);
					Set(IntStat.levelS4BestStars, LevelGet(IntStat.stars));
					Set(IntStat.levelS4BestTime, Mathf.RoundToInt(LevelGet(FloatStat.elapsedTime)));
					Debug.Log(string.Format("{0} completed. BestStars: {1} BestTime: {2}", Statistics.LevelGet(IntStat.levelS4Completed), Statistics.LevelGet(IntStat.levelS4BestStars), Statistics.LevelGet(IntStat.levelS4BestTime)));
					break;
			}
		}

		// Sum
		JoinSum(IntStat.zombiesSpawned);
		JoinSum(IntStat.rabbitsSpawned);
		JoinSum(IntStat.foxesSpawned);
		JoinSum(IntStat.wolvesSpawned);
		JoinSum(IntStat.snailsSpawned);
		JoinSum(IntStat.bearsSpawned);
		JoinSum(IntStat.mushroomsSpawned);
		JoinSum(IntStat.treesSpawned);

		JoinSum(IntStat.zombiesKilled);
		// Sends the Global running total, read after the JoinSum on the line above.
		Kongregate.SubmitStat("totalZombiesKilled", Global.intStats[IntStat.zombiesKilled].i);
		// JoinMax keeps the best single-level streak, not a sum.
		JoinMax(IntStat.zombiesKilledInARow);
		JoinSum(IntStat.rabbitsKilled);
		JoinSum(IntStat.foxesKilled);
		JoinSum(IntStat.wolvesKilled);
		JoinSum(IntStat.snailsKilled);
		JoinSum(IntStat.bearsKilled);
		JoinSum(IntStat.mushroomsKilled);
		JoinSum(IntStat.treesKilled);
		JoinSum(IntStat.zombiesKilledByMines);

		// Global starts at the same high value as Level, so the first level's real minimum
		// replaces it.
		JoinMin(FloatStat.minClosestZombieRange);
		
		JoinSum(IntStat.minesGenerated);
		JoinSum(IntStat.minesFlagged);
		JoinSum(IntStat.minesDetonated);
		JoinSum(IntStat.minesRevealed);
		JoinSum(IntStat.minesCleared);
		// Unlike the zombie total above, this sends the Level count for this level only, not the
		// Global total.
		Kongregate.SubmitStat("totalMinesCleared", Level.intStats[IntStat.minesCleared].i);
		// Keeps the highest value reached in any level.
		JoinMax(IntStat.highestNumberSolved);

		JoinSum(IntStat.powerupsSpawned);
		JoinSum(IntStat.powerupsCollected);
		JoinSum(IntStat.powerupsUsed);
		
		JoinSum(IntStat.shotgunSpawned);
		JoinSum(IntStat.shotgunCollected);
		JoinSum(IntStat.shotgunUsed);
		JoinSum(IntStat.zombiesKilledWithShotgun);
		// Sends this level's count, read from Level.
		Kongregate.SubmitStat("totalZombiesKilledWithShotgun", Level.intStats[IntStat.zombiesKilledWithShotgun].i);
		// Keeps the best single-shotgun kill count across levels.
		JoinMax(IntStat.mostZombiesKilledWithOneShotgun);

		JoinSum(IntStat.lureSpawned);
		JoinSum(IntStat.lureCollected);
		JoinSum(IntStat.lureUsed);
		// JoinSum adds the lure kill total into Global.
		JoinSum(IntStat.zombiesKilledWithLure);
		// Sends this level's count, read from Level.
		Kongregate.SubmitStat("totalZombiesKilledWithLure", Level.intStats[IntStat.zombiesKilledWithLure].i);
		// Keeps the best single-lure kill count across levels.
		JoinMax(IntStat.mostZombiesKilledWithOneLure);

		JoinSum(IntStat.revealerCollected);
		JoinSum(IntStat.revealerUsed);
		
		JoinSum(IntStat.invincibleCollected);
		JoinSum(IntStat.invincibleUsed);
		// Summed, while the single-use record below is kept with JoinMax.
		JoinSum(IntStat.zombiesKilledWithInvincible);
		JoinMax(IntStat.mostZombiesKilledWithOneInvincible);

		JoinSum(IntStat.bombCollected);
		JoinSum(IntStat.bombUsed);
		JoinSum(IntStat.zombiesKilledWithBombs);
		// Sends this level's count, read from Level.
		Kongregate.SubmitStat("totalZombiesKilledWithBombs", Level.intStats[IntStat.zombiesKilledWithBombs].i);
		JoinMax(IntStat.mostZombiesKilledWithOneBomb);
		// Summed across levels.
		JoinSum(IntStat.minesDetonatedWithBombs);

		JoinSum(IntStat.healthCollected);
		JoinSum(IntStat.healthUsed);
		
		// Global elapsedTime becomes total play time across all ended levels.
		JoinSum(FloatStat.elapsedTime);
		// The count is Global levelEnded before the JoinSum further down, that is, levels ended
		// before this one. It averages Level's averageElapsedTime stat, not elapsedTime. Example:
		// a Global average of 30 over 2 levels and a Level value of 60 give (30*2 + 60)/3 = 40. On
		// the first call the count is 0, so Global's -1 start value drops out.
		JoinGlobalAverage(FloatStat.averageElapsedTime, Global.intStats[IntStat.levelEnded].i);
		JoinSum(FloatStat.distanceTraveled);
		JoinSum(FloatStat.levelLength);
		
		JoinMax(IntStat.highestMineMultiplier);
		JoinMax(IntStat.highestZombieMultiplier);
		JoinSum(IntStat.tilesGenerated);
		JoinSum(IntStat.tilesRevealed);
		// Global starts at 999999, so the first level's minimum replaces it.
		JoinMin(IntStat.minHitPoints);
		JoinSum(IntStat.hits);
		JoinSum(IntStat.hitsByZombie);
		JoinSum(IntStat.hitsByMine);
		JoinSum(IntStat.hitsByMineRadius);
		JoinSum(IntStat.hitsByBomb);
		JoinSum(IntStat.hitsByBear);
		JoinSum(IntStat.hitsByFox);
		JoinSum(IntStat.hitsByWolf);
		JoinSum(IntStat.hitsByMushroom);
		JoinSum(IntStat.hitsBySnail);
		JoinSum(IntStat.hitsByRabbit);
		JoinSum(IntStat.deaths);
		JoinSum(IntStat.deathsByZombie);
		JoinSum(IntStat.deathsByMine);
		JoinSum(IntStat.deathsByMineRadius);
		JoinSum(IntStat.deathsByBomb);
		JoinSum(IntStat.deathsByRabbit);
		JoinSum(IntStat.deathsBySnail);
		JoinSum(IntStat.deathsByBear);
		JoinSum(IntStat.deathsByFox);
		JoinSum(IntStat.deathsByWolf);
		JoinSum(IntStat.deathsByMushroom);
		JoinSum(IntStat.deathsByTree);
		
		// The minimum framerate is merged with JoinMin and the maximum with JoinMax, matching
		// their high and low start values.
		JoinMin(FloatStat.minimumFramerate);
		JoinMax(FloatStat.maximumFramerate);
		JoinSum(IntStat.slowFrames);
		JoinSum(IntStat.totalFrames);
		JoinSum(IntStat.levelLoaded);
		JoinSum(FloatStat.loadTime);
		
		// This block must come after the average on the elapsed-time line, because levelEnded is
		// that average's count.
		JoinSum(IntStat.levelStarted);
		JoinSum(IntStat.levelCompleted);
		// Increments Global's count of ended levels by whatever Level recorded.
		JoinSum(IntStat.levelEnded);
		
		JoinSum(IntStat.totalActions);
		// Keeps the highest pressure seen in any level.
		JoinMax(FloatStat.maxPressure);
		
		JoinSum(IntStat.objectivesSpawned);
		JoinSum(IntStat.objectivesCollected);
		
		JoinSum(IntStat.totalScoreAttained);
		// Global holds the highest single-level score, while the total above is summed.
		JoinMax(IntStat.highestScoreAttained);

		//Joining user stats
		JoinMax(IntStat.classicLevelCompleted);
		// Completion counters merge with JoinSum, so Global counts every completion of a level.
		JoinSum(IntStat.levelP1Completed);
		// P2 completions are summed into Global, like levelP1Completed.
		JoinSum(IntStat.levelP2Completed);
		JoinSum(IntStat.levelP3Completed);
		JoinSum(IntStat.levelP4Completed);
		JoinSum(IntStat.levelS1Completed);
		JoinSum(IntStat.levelS2Completed);
		JoinSum(IntStat.levelS3Completed);
		JoinSum(IntStat.levelS4Completed);
		// Farthest-level records keep the highest value from any level.
		JoinMax(IntStat.farthestLevelStarted);
		JoinMax(IntStat.farthestLevelFinish);
		JoinMax(IntStat.farthestLevelStartedOnEasy);
		JoinMax(IntStat.farthestLevelReachedOnEasy);
		JoinMax(IntStat.farthestLevelStartedOnMedium);
		JoinMax(IntStat.farthestLevelReachedOnMedium);
		JoinMax(IntStat.farthestLevelStartedOnHard);
		JoinMax(IntStat.farthestLevelReachedOnHard);
		
		// Only int stats receive FinalSubmit; the float dictionary is not visited here.
		foreach (Stat stat in Level.intStats.Values)
		{
			stat.FinalSubmit();
		}
		
		// Marks this Level as merged, so the next BeginLevel does not report it.
		Level.accounted = true;
	}

	/// <summary>
	/// Combines an int stat with the value PlayerPrefs holds under the stat's name, then writes the
	/// result back. The write goes through PlayerPrefs.SetInt only; nothing here calls
	/// PlayerPrefs.Save.
	/// </summary>
	public static void SaveStat(Stat stat)
	{
		// int.MinValue serves as a marker meaning that no saved value exists, so a stat whose real
		// saved value is int.MinValue is treated as unsaved.
		int val = PlayerPrefs.GetInt(stat.name, int.MinValue);
		// The first save writes the stat's value as is, whatever its mixType.
		if (val == int.MinValue)
		{
			PlayerPrefs.SetInt(stat.name, stat.i);
		}
		else if (stat.mixType == Stat.MixType.Max)
		{
			// Example: saved 3 and stat 5 stores 5.
			PlayerPrefs.SetInt(stat.name, Mathf.Max(stat.i, val));
		}
		else if (stat.mixType == Stat.MixType.Min)
		{
			// Example: saved 95 and stat 120 stores 95.
			PlayerPrefs.SetInt(stat.name, Mathf.Min(stat.i, val));
		}
		else if (stat.mixType == Stat.MixType.Sum)
		{
			// Adds the new value to the saved one; for example, saved 7 and stat 2 stores 9.
			PlayerPrefs.SetInt(stat.name, stat.i + val);
		}
		else
		{
			// Any other mixType overwrites the saved value.
			PlayerPrefs.SetInt(stat.name, stat.i);
		}
	}

	/// <summary>
	/// Reads from Level only. It throws if Level is null or if the key was never added in the
	/// constructor.
	/// </summary>
	public static int LevelGet(IntStat stat)
	{
		return Level.intStats[stat].i;
	}

	/// <summary>
	/// Float counterpart of the int reader; it has the same null and missing-key behaviour.
	/// </summary>
	public static float LevelGet(FloatStat stat)
	{
		return Level.floatStats[stat].f;
	}

	/// <summary>
	/// Overwrites the value, then calls Submit on the stat.
	/// </summary>
	public static void Set(IntStat stat, int val)
	{
		Level.intStats[stat].i = val;
		Level.intStats[stat].Submit();
	}

	/// <summary>
	/// Overwrites the value; unlike the int overload, it makes no Submit call.
	/// </summary>
	public static void Set(FloatStat stat, float val)
	{
		Level.floatStats[stat].f = val;
	}

	/// <summary>
	/// Adds one, then calls Submit.
	/// </summary>
	public static void Increment(IntStat stat)
	{
		Level.intStats[stat].i++;
		Level.intStats[stat].Submit();
	}

	/// <summary>
	/// Subtracts one and makes no Submit call, unlike Increment.
	/// </summary>
	public static void Decrement(IntStat stat)
	{
		Level.intStats[stat].i--;
	}

	/// <summary>
	/// Adds any amount, including a negative one, then calls Submit.
	/// </summary>
	public static void Add(IntStat stat, int amount)
	{
		Level.intStats[stat].i += amount;
		Level.intStats[stat].Submit();
	}

	/// <summary>
	/// Updates a running mean, where count is the number of samples already folded in. Example: a
	/// mean of 10 after 3 samples plus a new 30 gives (10*3 + 30)/4 = 15. With count 0 the result
	/// is val, which is why averages start at -1 without skewing. A count of -1 divides by zero.
	/// </summary>
	public static void Average(FloatStat stat, float val, float count)
	{
		Level.floatStats[stat].f = (Level.floatStats[stat].f*count + val)/(count+1) ;
	}

	/// <summary>
	/// Keeps the larger of the stored and new values, then calls Submit.
	/// </summary>
	public static void Max(IntStat stat, int val)
	{
		Level.intStats[stat].i = Mathf.Max(Level.intStats[stat].i, val);
		Level.intStats[stat].Submit();
	}
	
	/// <summary>
	/// Float version; it makes no Submit call.
	/// </summary>
	public static void Max(FloatStat stat, float val)
	{
		Level.floatStats[stat].f = Mathf.Max(Level.floatStats[stat].f, val);
	}
	
	/// <summary>
	/// Keeps the smaller value, then calls Submit. Stats used this way start high in the
	/// constructor.
	/// </summary>
	public static void Min(IntStat stat, int val)
	{
		Level.intStats[stat].i = Mathf.Min(Level.intStats[stat].i, val);
		Level.intStats[stat].Submit();
	}
	
	/// <summary>
	/// Float version; it makes no Submit call.
	/// </summary>
	public static void Min(FloatStat stat, float val)
	{
		Level.floatStats[stat].f = Mathf.Min(Level.floatStats[stat].f, val);
	}

	/// <summary>
	/// Adds the Level value to Global in place. Both instances must exist, and the key must be
	/// present in both.
	/// </summary>
	private static void JoinSum(IntStat stat)
	{
		Global.intStats[stat].i += Level.intStats[stat].i;
	}

	/// <summary>
	/// Float sum into Global.
	/// </summary>
	private static void JoinSum(FloatStat stat)
	{
		Global.floatStats[stat].f += Level.floatStats[stat].f;
	}
	
	/// <summary>
	/// Weighted mean of two groups. Example: Global 10 over 4 and Level 20 over 1 gives (40 + 20)/5
	/// = 12. If both counts are 0 the float division gives NaN.
	/// </summary>
	private static void JoinAverage(FloatStat stat, float globCount, float levelCount)
	{
		Global.floatStats[stat].f = (Global.floatStats[stat].f * globCount + Level.floatStats[stat].f * levelCount) / (globCount + levelCount);
	}
	
	/// <summary>
	/// JoinAverage with a Level weight of 1, so one level adds one sample to a mean built over
	/// globCount samples.
	/// </summary>
	private static void JoinGlobalAverage(FloatStat stat, float globCount)
	{
		Global.floatStats[stat].f = (Global.floatStats[stat].f * globCount + Level.floatStats[stat].f) / (globCount + 1);
	}

	/// <summary>
	/// Keeps Global at the highest value any level has reported.
	/// </summary>
	private static void JoinMax(IntStat stat)
	{
		Global.intStats[stat].i = Mathf.Max(Global.intStats[stat].i, Level.intStats[stat].i);
	}

	/// <summary>
	/// Float version of JoinMax.
	/// </summary>
	private static void JoinMax(FloatStat stat)
	{
		Global.floatStats[stat].f = Mathf.Max(Global.floatStats[stat].f, Level.floatStats[stat].f);
	}

	/// <summary>
	/// Keeps Global at the lowest value. This works because Global starts from the same high
	/// constructor value as Level.
	/// </summary>
	private static void JoinMin(IntStat stat)
	{
		Global.intStats[stat].i = Mathf.Min(Global.intStats[stat].i, Level.intStats[stat].i);
	}

	/// <summary>
	/// Float version of JoinMin.
	/// </summary>
	private static void JoinMin(FloatStat stat)
	{
		Global.floatStats[stat].f = Mathf.Min(Global.floatStats[stat].f, Level.floatStats[stat].f);
	}
}
