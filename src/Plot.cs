/*
 * Represents one minefield tile. It owns at most one ground feature and one surface feature, plus
 * its plot effects, an optional border and doodad, and the reveal and flag state behind completion
 * and statistics. Reveal and Expose move a tile out of the unknown, refreshing its mine number,
 * the borders of it and its neighbors, and neighbor completion. Surface changes turn flags into
 * FlagStatus transitions, which ChangeFlagStatus mirrors into statistics counters. Border rebuilds
 * requested through UpdateBorders are deferred to LateUpdate, so they run at most once per frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class Plot : ModelBehavior
{
	public NumberEffect numberEffectPrefab;
	public HilightEffect hilightEffectPrefab;
	public ClickHilightEffect clickHilightEffectPrefab;
	public GenericPlotEffect spawnEffectPrefab;
	public GenericPlotEffect borderPlotEffectPrefab;
	
	/// <summary>
	/// Holds every effect spawned through AddEffect, AddUniqueEffect or the mine number; effects
	/// leave it through RemoveEffect.
	/// </summary>
	private List<PlotEffect> effects;
	
	public Mine minePrefab;
	
	public Sparkle sparklePrefab;
	
	/// <summary>
	/// Changed only through SetGroundComponent, which kills any previous feature first.
	/// </summary>
	private GroundComponent groundFeature;
	private SurfaceComponent surfaceFeature;
	
	public Borders bordersPrefab;
	private Borders borders;
	
	public DoodadHolder doodadHolderPrefab;
	
	public Doodad correctFlagDoodad;
	public Doodad incorrectFlagDoodad;
	public PlotEffect incorrectFlagDoodadEffect;
	public Doodad umarkedMineDoodad;
	public PlotEffect correctFlagEffect;
	public PlotEffect incorrectFlagEffect;
	public PlotEffect unmarkedMineEffect;
	/// <summary>
	/// Set by Mine when a player triggers it; ShowSolution then adds the unmarked-mine effect.
	/// </summary>
	public bool playerDiedHere;
	
	[System.NonSerialized]
	public bool isRevealed;
	[System.NonSerialized]
	public bool isCompleted;
	[System.NonSerialized]
	public bool isBlocked;
	
	/// <summary>
	/// Records what happened to this tile. ChangeFlagStatus keeps the mine statistics in step with
	/// it, so assign through that method rather than the field.
	/// </summary>
	public enum FlagStatus
	{
		None = 0,
		Flagged = 1,
		Revealed = 2,
		Detonated = 3,
		Incorrect = 4
	}
	
	public FlagStatus flagStatus;
	[System.NonSerialized]
	public int nearbyMines;
	[System.NonSerialized]
	public List<Zombie> zombies;
	
	private bool dirtyBorders;
	
	//Yay for doodads!
	private DoodadHolder doodad;
	
	/// <summary>
	/// Frame 0 is shown until Reveal switches the sprite to frame 1. Every plot counts toward
	/// tilesGenerated here, and Block takes blocked ones back out.
	/// </summary>
	override public void Awake()
	{
		base.Awake();
		
		model.transform.localPosition = new Vector3(0,0,0);
		zombies = new List<Zombie>();
		SpriteSheet sheet = model.GetComponent<SpriteSheet>();
		if(sheet != null)
			sheet.SetFrame(0);
		
		effects = new List<PlotEffect>();
		
		Statistics.Increment(IntStat.tilesGenerated);
	}
	
	void LateUpdate()
	{
		// UpdateBorders is often called by several PlotEffects trying to initialize at once,
		// causing stack overflows and other weirdness. This will limit those calls to once per
		// frame at most
		if(dirtyBorders)
		{
			DoUpdateBorders();
		}
	}
	
	/// <summary>
	/// Makes ShowSolution's doodad swaps happen only once.
	/// </summary>
	private bool solved;
	private float x;
	private float y;
	
	/// <summary>
	/// Setters move the transform too; Y maps to world z, and x and y are the coordinates given to
	/// the field's neighbor queries.
	/// </summary>
	public float X
	{
		get{return x;}
		set{x = value; transform.position = new Vector3(x, transform.position.y, transform.position.z);}
	}
	
	public float Y
	{
		get{return y;}
		set{y = value; transform.position = new Vector3(transform.position.x, transform.position.y, y);}
	}
	
	/// <summary>
	/// With onlyIfEmpty, an occupied slot is left alone and null is returned. Otherwise any old
	/// feature is killed, and a null prefab just clears the slot. A new instance is parented at the
	/// plot's origin.
	/// </summary>
	public GroundComponent SetGroundComponent(GroundComponent prefab, bool onlyIfEmpty)
	{
		if(groundFeature != null)
		{
			if(onlyIfEmpty) return null;
			groundFeature.Kill();
		}
		if(prefab != null)
		{
			groundFeature = (GroundComponent)Instantiate(prefab);
			groundFeature.transform.parent = transform;
			groundFeature.transform.localPosition = new Vector3(0,0,0);
		}
		else
		{
			groundFeature = null;
		}
		return groundFeature;
	}
	
	public T GetGroundComponent<T>() where T : GroundComponent
	{
		if(groundFeature != null)
			return groundFeature.GetComponent<T>();
		return null;
	}
	
	public GroundComponent GetGroundComponent()
	{
		return groundFeature;
	}
	
	/// <summary>
	/// Follows the same replace-or-clear rules as SetGroundComponent. In addition, an Obstacle
	/// blocks the tile, clearing a mine's surface resets its flag status, and placing a Flag
	/// updates the status and neighbor completion.
	/// </summary>
	public SurfaceComponent SetSurfaceComponent(SurfaceComponent prefab, bool onlyIfEmpty)
	{
		if(surfaceFeature != null)
		{
			if(onlyIfEmpty) return null;
			surfaceFeature.Kill();
		}
		if(prefab != null)
		{
			surfaceFeature = (SurfaceComponent)Instantiate(prefab);
			surfaceFeature.transform.parent = transform;
			surfaceFeature.transform.localPosition = new Vector3(0,0,0);
			if(surfaceFeature.Kind() == GroundRules.Kind.Obstacle)
			{
				Block();
			}
		}
		else
		{
			// Removing whatever covered a mine, such as a flag, returns it to None and tells the
			// combo system.
			if(groundFeature is Mine)
			{
				ChangeFlagStatus(FlagStatus.None);
				Level.GetComboSystem().MineFlag(transform.position);
			}
			surfaceFeature = null;
		}
		// Any flag placed on a mine counts as Flagged, except the MineFlag set by Expose, which
		// keeps the Revealed status Expose has already set; on a non-mine it counts as Incorrect.
		if(surfaceFeature is Flag)
		{
			CompletionStateChanged();
			if(groundFeature is Mine && !(surfaceFeature is MineFlag))
			{
				ChangeFlagStatus(FlagStatus.Flagged);
				Level.GetComboSystem().MineFlag(transform.position);
			}
			else if(!(groundFeature is Mine))
			{
				ChangeFlagStatus(FlagStatus.Incorrect);
			}
		}
		return surfaceFeature;
	}
	
	public T GetSurfaceComponent<T>() where T : SurfaceComponent
	{
		if(surfaceFeature != null)
			return surfaceFeature.GetComponent<T>();
		return null;
	}
	
	/// <summary>
	/// One holder per plot is reused, so each call re-initializes the same holder with the new
	/// doodad model.
	/// </summary>
	public void AddDoodad(Doodad doodadReference)
	{
		if(doodad == null)
		{
			doodad = (DoodadHolder)Instantiate(doodadHolderPrefab);
			doodad.transform.parent = transform;
		}
		doodad.transform.localPosition = new Vector3(0,0,0);
		doodad.InitializeModel(doodadReference.gameObject);
	}
	
	public void ShadeDoodad()
	{
		if(doodad == null) return;
		doodad.Shade();
	}
	
	public bool HasSurfaceComponent()
	{
		return surfaceFeature != null;
	}
	
	/// <summary>
	/// Blocked tiles count as occupied even without features.
	/// </summary>
	public bool IsEmpty()
	{
		return surfaceFeature == null && groundFeature == null && !isBlocked;
	}
	
	public bool IsEmptyAndSafe()
	{
		return IsEmpty() && nearbyMines == 0;
	}
	
	public SurfaceComponent GetSurfaceComponent()
	{
		return surfaceFeature;
	}
	
	/// <summary>
	/// A negative cost for either feature's Kind makes the tile impassable; TravelCost skips such
	/// negatives instead of adding them.
	/// </summary>
	public bool Traversible(GroundRules rules)
	{
		if(isBlocked) return false;
		if(groundFeature != null && rules.costs[groundFeature.Kind()] < 0) return false;
		if(surfaceFeature != null && rules.costs[surfaceFeature.Kind()] < 0) return false;
		return true;
	}
	
	/// <summary>
	/// Starts from a base of 10 and adds mine, feature, unexplored and zombie terms. For example, 2
	/// nearby mines with multiplier 3, unexplored cost 5 and no features or zombies give 10 + 6 + 5
	/// = 21.
	/// </summary>
	public float TravelCost(GroundRules rules)
	{
		float cost = 10f;
		cost += nearbyMines * rules.nearbyMinesMultiplier;
		if(groundFeature != null && rules.costs[groundFeature.Kind()] >= 0) cost += rules.costs[groundFeature.Kind()];
		if(surfaceFeature != null && rules.costs[surfaceFeature.Kind()] >= 0) cost += rules.costs[surfaceFeature.Kind()];
		if(!isRevealed) cost += rules.unexploredCost;
		// The zombie base cost applies once when any zombie is present, so one zombie adds the
		// base plus one multiplier.
		if(zombies.Count > 0)
		{
			cost += rules.zombieBaseCost;
			cost += zombies.Count * rules.zombieMultiplier;
		}
		return cost;
	}
	
	/// <summary>
	/// Blocked tiles leave tilesGenerated, are skipped by tilesRevealed in Reveal, and get a single
	/// border effect.
	/// </summary>
	public void Block()
	{
		isBlocked = true;
		AddUniqueEffect(borderPlotEffectPrefab);
		Statistics.Decrement(IntStat.tilesGenerated);
	}
	
	/// <summary>
	/// Counts this tile's own mine plus each mined neighbor the field returns; a mine with two
	/// mined neighbors gives 3.
	/// </summary>
	public int CountNearbyMines()
	{
		int count = 0;
		if((groundFeature is Mine))
		{
			count ++;
		}
		foreach(Plot p in Level.Field().GetNearbyNodes(x,y))
		{
			if(p.GetGroundComponent<Mine>() != null) count ++;
		}
		return count;
	}
	
	/// <summary>
	/// Call after nearby mines change; a tile that is already revealed refreshes its number
	/// immediately.
	/// </summary>
	public void UpdateNearbyMines()
	{
		nearbyMines = CountNearbyMines();
		if(isRevealed)
			UpdateMineCountIndicator();
	}

//======================
// Effect handling
//======================
	
	public PlotEffect AddEffect(PlotEffect effectPrefab)
	{
		// Always creates a new instance at the plot's position, then registers it for lookup and
		// removal before calling Init.
		PlotEffect e = (PlotEffect)Instantiate(effectPrefab, transform.position, Quaternion.identity);
		effects.Add(e);
		e.Init();
		return e;
	}
	
	/// <summary>
	/// Matches by name, which PlotEffect.Awake strips of Unity's clone suffix, so an existing
	/// instance of the same prefab is reused. Init runs either way, which restarts effects such as
	/// the highlight fade.
	/// </summary>
	public PlotEffect AddUniqueEffect(PlotEffect effectPrefab)
	{
		PlotEffect e = effects.Find(delegate(PlotEffect eff) {
			return eff.name == effectPrefab.name;});
		
		if(e == null) //effect does not exists already
		{
			e = (PlotEffect)Instantiate(effectPrefab, transform.position, Quaternion.identity);
			effects.Add(e);
		}
		e.Init();
		return e;
	}
	
	/// <summary>
	/// Only unregisters the effect; the caller destroys the object, as PlotEffect.Remove does.
	/// </summary>
	public void RemoveEffect(PlotEffect e)
	{
		if(!effects.Remove(e))
		{
			Debug.LogWarning("Tried to remove an effect that wasn't on the plot!");
		}
	}

//======================
// Actions
//======================
	
	public void Hilight()
	{
		AddUniqueEffect(hilightEffectPrefab);
	}
	
	public void ClickHilight()
	{
		AddUniqueEffect(clickHilightEffectPrefab);
	}
	
	public void SpawnHole()
	{
		AddUniqueEffect(spawnEffectPrefab);
	}
	
	/// <summary>
	/// A hidden mine is not revealed. Instead it is marked Revealed and covered with a MineFlag,
	/// and SetSurfaceComponent leaves that status unchanged. Any other tile is revealed normally.
	/// </summary>
	public void Expose()
	{
		if(isRevealed) return;
		if(groundFeature is Mine)
		{
			ChangeFlagStatus(FlagStatus.Revealed);
			SetSurfaceComponent(Level.GetInventory().mineFlagPrefab, false);
		}
		else
		{
			Reveal();
		}
	}
	
	/// <summary>
	/// The flag is set before CompletionStateChanged so this tile's own completion check sees it as
	/// revealed, and the guard ignores repeated calls.
	/// </summary>
	public void Reveal()
	{
		if(isRevealed) return;
		isRevealed = true;
		CompletionStateChanged();
		
		// About one reveal in five spawns a single sparkle.
		if(Random.value < 0.2f)
		{
			SpawnSparkles(1);
		}
		
		if(groundFeature != null)
		{
			// Features that exist only on unexplored tiles are removed; the rest become visible.
			if(groundFeature.UnexploredOnly())
			{
				SetGroundComponent(null, false);
			}
			else
			{
				groundFeature.Reveal();
			}
		}
		if(surfaceFeature != null)
		{
			
			if(surfaceFeature.UnexploredOnly())
			{
				SetSurfaceComponent(null, false);
			}
		}
		
		SpriteSheet sheet = model.GetComponent<SpriteSheet>();
		if(sheet != null)
			sheet.SetFrame(1);
		
		UpdateMineCountIndicator();
		UpdateBorders();
		// Neighbors are only marked here; each one rebuilds its border in its own LateUpdate.
		foreach(Plot neighbor in Level.Field().GetNearbyNodes(x,y))
		{
			neighbor.UpdateBorders();
		}
		// Blocked tiles are excluded here, matching their removal from tilesGenerated in Block.
		if(!isBlocked)
			Statistics.Increment(IntStat.tilesRevealed);
	}
	
	public void UpdateBorders()
	{
		dirtyBorders = true;
	}
	
	/// <summary>
	/// Always recycles the current border first. An unrevealed tile then retries Borders.GetBorder
	/// until it gets one and hides its own model, while a revealed tile keeps its model visible.
	/// </summary>
	private void DoUpdateBorders()
	{
		if(borders != null)
		{
			Borders.RecycleBorder(borders);
			borders = null;
			model.renderer.enabled = true;
		}
		if(!isRevealed)
		{
			while(borders == null)
			{
				borders = Borders.GetBorder(bordersPrefab);
			}
			borders.Init(transform.position);
			model.renderer.enabled = false;
		}
		else if(borders != null)
		{
			Destroy(borders.gameObject);
			borders = null;
			model.renderer.enabled = true;
		}
		
		dirtyBorders = false;
	}
	
	//So repetitive!
	private void UpdateMineCountIndicator()
	{
		// Keeps at most one NumberEffect: it is created or updated while nearbyMines is positive
		// and removed and destroyed at zero.
		NumberEffect num = (NumberEffect)effects.Find(delegate(PlotEffect eff) {return eff is NumberEffect;});
		
		if(nearbyMines > 0)
		{
			if(num == null)
			{
				num = (NumberEffect)Instantiate(numberEffectPrefab, transform.position, Quaternion.identity);
				effects.Add(num);
			}
			num.Init(nearbyMines);
		}
		else if(num != null)
		{
			effects.Remove(num);
			Destroy(num.gameObject);
		}
		
	}
	
	/// <summary>
	/// The ground feature reacts before the surface feature, so a mine starts its fuse before a
	/// powerup on the same tile responds.
	/// </summary>
	public void StepOn(Character character)
	{
		if(groundFeature != null)
		{
			groundFeature.StepOn(character, this);
		}
		if(surfaceFeature != null)
		{
			surfaceFeature.StepOn(character, this);
		}
	}
	
	/// <summary>
	/// Rechecks this tile and its neighbors, since a flag or reveal here changes each neighbor's
	/// counts.
	/// </summary>
	public void CompletionStateChanged()
	{
		EvaluateCompletion();
		foreach(Plot neighbor in Level.Field().GetNearbyNodes(x,y))
		{
			neighbor.EvaluateCompletion();
		}
	}
	
	/// <summary>
	/// Returns every unrevealed neighbor, flagged or not, when their number equals the freshly
	/// counted mines and is nonzero, meaning they must all be mines. Unrevealed or completed tiles,
	/// and every other case, return null. For example, a count of 2 with one flagged and one
	/// unknown neighbor returns both.
	/// </summary>
	public List<Plot> NearbyFlaggablePlots()
	{
		if(!isRevealed)
			return null;
		if(isCompleted)
			return null;
		int flagged = 0;
		int revealed = 0;
		int unknown = 0;
		int total = 0;
		List<Plot> flaggable = new List<Plot>();
		foreach(Plot neighbor in Level.Field().GetNearbyNodes(x,y))
		{
			total++;
			if(neighbor.isRevealed)
				revealed++;
			else if(neighbor.GetSurfaceComponent<Flag>() != null)
			{
				flagged++;
				flaggable.Add(neighbor);
			}
			else
			{
				unknown++;
				flaggable.Add(neighbor);
			}
		}
		
		int m = CountNearbyMines();
		if(flagged + unknown == m && revealed + flagged + unknown == total && m > 0)
		{
			return flaggable;
		}
		return null;
	}
	
	/// <summary>
	/// A revealed tile completes once flagged neighbors equal the cached nearbyMines, which must be
	/// above 0, and every other neighbor is revealed. A 3 with three flagged neighbors and the rest
	/// revealed completes, sparkles three times and is never evaluated again.
	/// </summary>
	public void EvaluateCompletion()
	{
		if(!isRevealed)
			return;
		if(isCompleted)
			return;
		int flagged = 0;
		int revealed = 0;
		int total = 0;
		foreach(Plot neighbor in Level.Field().GetNearbyNodes(x,y))
		{
			total ++;
			if(neighbor.GetSurfaceComponent<Flag>() != null)
			{
				flagged ++;
			}
			else if(neighbor.isRevealed)
			{
				revealed ++;
			}
		}
		if(flagged == nearbyMines && revealed + flagged == total && nearbyMines > 0)
		{
			SpawnSparkles(nearbyMines);
			Statistics.Max(IntStat.highestNumberSolved, nearbyMines);
			isCompleted = true;
		}
	}
	
	public void SpawnSparkles(int amount)
	{
		for(int i = 0; i < amount; i++)
		{
			Sparkle spark = (Sparkle)Instantiate(sparklePrefab);
			spark.Init(transform.position);
		}
	}
	
	/// <summary>
	/// Leaving or entering None adjusts minesCleared, and leaving or entering Flagged, Revealed or
	/// Detonated adjusts that state's own counter; Incorrect has no counter of its own. For
	/// example, Flagged to None decrements both minesCleared and minesFlagged.
	/// </summary>
	public void ChangeFlagStatus(FlagStatus s)
	{
		if(flagStatus == s) return;
		
		// Update mines cleared count
		if(flagStatus == FlagStatus.None && s != FlagStatus.None)
			Statistics.Increment(IntStat.minesCleared);
		else if(flagStatus != FlagStatus.None && s == FlagStatus.None)
			Statistics.Decrement(IntStat.minesCleared);
		
		// Exit current state
		if(flagStatus == FlagStatus.Flagged)
			Statistics.Decrement(IntStat.minesFlagged);
		else if(flagStatus == FlagStatus.Revealed)
			Statistics.Decrement(IntStat.minesRevealed);
		else if(flagStatus == FlagStatus.Detonated)
			Statistics.Decrement(IntStat.minesDetonated);
		
		// Set new state
		flagStatus = s;
		
		// Enter new state
		if(flagStatus == FlagStatus.Flagged)
			Statistics.Increment(IntStat.minesFlagged);
		else if(flagStatus == FlagStatus.Revealed)
			Statistics.Increment(IntStat.minesRevealed);
		else if(flagStatus == FlagStatus.Detonated)
			Statistics.Increment(IntStat.minesDetonated);
	}
	
	/// <summary>
	/// The incorrect-flag effect is added on each call, before the guard, while the doodad swaps
	/// below run only on the first call. A flagged mine trades its flag for the correct doodad, an
	/// unflagged mine gets the unmarked doodad, and a wrong flag becomes the incorrect doodad and
	/// effect.
	/// </summary>
	public void ShowSolution()
	{
		if (!(groundFeature is Mine))
		{
			if (flagStatus == FlagStatus.Incorrect)
			{
				AddEffect(incorrectFlagEffect);
			}
		}
		
		if (solved) return;
		solved = true;
		
		if (groundFeature is Mine)
		{
			if(flagStatus == FlagStatus.Flagged)
			{
				SetSurfaceComponent(null, false);
				AddDoodad(correctFlagDoodad);
			}
			else
			{
				AddDoodad(umarkedMineDoodad);
				if(playerDiedHere)
					AddUniqueEffect(unmarkedMineEffect);
			}
		}
		else
		{
			if (flagStatus == FlagStatus.Incorrect)
			{
				SetSurfaceComponent(null, false);
				AddDoodad(incorrectFlagDoodad);
				AddUniqueEffect(incorrectFlagDoodadEffect);
			}
		}
	}
}
