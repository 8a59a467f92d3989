/*
 * Builds one stretch of the field row by row and then fills its plots with content. Init records
 * the first row's span and grows the rows in one of two ways: a random walk held within the
 * director's width limits, or edges steered toward a target width. It then centres the transform
 * and computes the bounding rectangle. The Add methods are called afterwards to cap, mine and
 * stock the owned plots through FieldGenerator, and AddPowerups shares a static buildup across all
 * chunks.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class PathChunk : MonoBehaviour 
{
	public Plot plotRef;

	public LandminePowerup landminePowerupReference;
	public LurePowerup lurePowerupReference;
	public ShotgunPowerup shotgunPowerupReference;
	
	public InvinciblePowerup invinciblePowerupReference;
	public RevealerPowerup revealerPowerupReference;
	public HealthpackPowerup healthpackPowerupReference;

	public DiscoveryZombieSpawner discoverySpawner;
	public ImmediateZombieSpawner immediateSpawner;
	
	public ZombieDen zombieDenPrefab;
	
	public ZombieTrigger zombieTrigger;
	
	public Zombie[] zombieReferences;
	
	public HomeBase objectiveReference;
	
	/// <summary>
	/// Start fields describe the first row; end fields track the current last row during generation
	/// and hold the final row afterwards.
	/// </summary>
	[NonSerialized]
	public int startXMin, startXMax, endXMin, endXMax, startY, endY;

	
	private List<Plot> ownedPlots;
	
	public Rect boundingRect;
	
	
	public enum ChunkType {Minefield, Powerup, Spawner}
	
	
	
	/// <summary>
	/// A target width of -1 selects the random-walk generation.
	/// </summary>
	public void Init(int xMin, int xMax, int y, int length) {
		Init(xMin, xMax, y, length, -1);
	}
	
	public void Init(int xMin, int xMax, int y, int length, int targetWidth) {
		startXMin = xMin;
		startXMax = xMax;
		startY = y;
		
		endXMin = startXMin;
		endXMax = startXMax;
		endY = startY;
		
		ownedPlots = new List<Plot>();
		
		if(targetWidth <= 0) {
			GenerateStrips(length);
		} else {
			GenerateToWidth(length, targetWidth);
		}
		
		float minX = Mathf.Min(startXMin, endXMin);
		float maxX = Mathf.Max(startXMax, endXMax);
		
		// The transform sits at the middle of the widest span and halfway between the first and
		// last rows.
		transform.position = new Vector3((minX+maxX)*0.5f, 0, (startY + endY)*0.5f);
		
		
		CalculateBoundingRect();
	}
	
	private void CalculateBoundingRect() {
		float minX = 99999;
		float maxX = -99999;
		
		foreach(var plot in ownedPlots) {
			minX = Mathf.Min(minX, plot.X);
			maxX = Mathf.Max(maxX, plot.X);
		}
		
		// x comes from the owned plots and y from the row range, each padded by half a plot. For
		// example, plots at x 2 to 5 on rows 10 to 14 give Rect(1.5, 9.5, 4, 5), while no plots at
		// all leave the sentinels and a negative width.
		boundingRect = new Rect(minX-0.5f, startY-0.5f, maxX-minX+1, endY-startY+1f);
	}
	
	/// <summary>
	/// Static, so fractional powerup amounts carry over from one chunk to the next.
	/// </summary>
	private static float powerupBuildup;
	
	
	
	public float MineRatio() {
		List<Plot> valid = ownedPlots.FindAll(delegate(Plot p) {return p.IsEmpty(); });
		List<Plot> mined = ownedPlots.FindAll(delegate(Plot p) {return p.GetGroundComponent<Mine>() != null; });
		
		// If no plot is empty, the float division gives Infinity or NaN rather than throwing.
		return (float)mined.Count / valid.Count; 
	}
	
	
	
	
	public void AddStartcap() {
		// Plot Y is compared with a 0.1 tolerance, so only the first row matches.
		List<Plot> bottomRow = ownedPlots.FindAll(delegate(Plot p) {return p.Y <= startY+0.1f; });
		foreach(var p in bottomRow) {
			p.Block();
			
			if(UnityEngine.Random.value < 0.1f) {
				p.AddDoodad(DoodadCollection.GetDoodadReference(Doodad.Height.Tall));
			}
		}
	}
	
	public void AddEndcap() {
		List<Plot> topRow = ownedPlots.FindAll(delegate(Plot p) {return p.Y >= endY-0.1f; });
		foreach(var p in topRow) {
			p.Block();
			
			if(UnityEngine.Random.value < 0.4f) {
				// End caps get tall doodads four times as often as start caps, 40% against 10%.
				p.AddDoodad(DoodadCollection.GetDoodadReference(Doodad.Height.Tall));
			}
		}

		// The objective goes on the plot nearest the centre of the bounding rectangle.
		Plot objectivePlot = Level.Field().NearestPlot(new Vector3((boundingRect.xMax+boundingRect.xMin)*0.5f, 0, (boundingRect.yMax+boundingRect.yMin)*0.5f));
		objectivePlot.SetSurfaceComponent(objectiveReference, false);
		
	}
	
	public void AddMinefield(float mineDensity) {
		Plot min = Level.Field().GetPlot((startXMin+startXMax)*0.5f, startY);
		Plot max = Level.Field().GetPlot((endXMin+endXMax)*0.5f, endY);
		
		// The first and last rows are kept free of mines; min and max are the middle plots of
		// those rows.
		List<Plot> valid = ownedPlots.FindAll(delegate(Plot p) {return p.IsEmpty() && p.Y >= startY+0.5f && p.Y <= endY-0.5f; });
		FieldGenerator.MinePlots(valid, mineDensity, min, max);
	}
	
	public void AddPowerups() {
		// Decide which ones are allowed at this time
		Powerup[] possiblePowerups;
		// Apriori handling for low health
		float healthRatio = (float)(Level.GetInventory().counts[Inventory.Item.Health] + Level.AvailableHealthPacks()) / Level.GetInventory().maxCounts[Inventory.Item.Health];
		
		// The ratio is health held plus available packs over the maximum, so 1 + 0 out of 4 gives
		// 0.25 and only health packs are offered about three times in four. Otherwise the level's
		// powerup set narrows the pool, and the default case offers four types.
		if(healthRatio < UnityEngine.Random.value) {
			possiblePowerups = new Powerup[] {healthpackPowerupReference};
			
		} else if(GameSettings.l.powerupSet == GameSettings.PowerupFunctionSet.RiseOnlyFour) {
			possiblePowerups = new Powerup[] {shotgunPowerupReference, revealerPowerupReference, landminePowerupReference, lurePowerupReference};
			
		} else if(GameSettings.l.powerupSet == GameSettings.PowerupFunctionSet.RiseOnlyThree) {
			possiblePowerups = new Powerup[] {shotgunPowerupReference, revealerPowerupReference, landminePowerupReference};
			
		} else if(GameSettings.l.powerupSet == GameSettings.PowerupFunctionSet.RiseOnlyTwo) {
			possiblePowerups = new Powerup[] {shotgunPowerupReference, revealerPowerupReference};
		
		} else if(GameSettings.l.powerupSet == GameSettings.PowerupFunctionSet.RiseOnlyOne) {
			possiblePowerups = new Powerup[] {shotgunPowerupReference};
		
		} else {
			possiblePowerups = new Powerup[] {landminePowerupReference, lurePowerupReference, shotgunPowerupReference, revealerPowerupReference};
		}



		
		// Buildup grows by density times rows spanned. A density of 0.3 over a span of 10 adds
		// 3.0, so three powerups are placed and any remainder waits for later chunks.
		powerupBuildup += Level.Director().nextPowerupDensity * (endY - startY);
		
		
		List<Plot> valid = ownedPlots.FindAll(delegate(Plot p) {return p.IsEmptyAndSafe(); });

		// Each pass picks a type uniformly at random from the pool.
		while(powerupBuildup >= 1) {
			
			// choose at random for now
			Powerup pw = possiblePowerups[UnityEngine.Random.Range(0, possiblePowerups.Length)];
			
	
			FieldGenerator.SurfaceComponentPlots(valid, pw);
			
			Statistics.Increment(IntStat.powerupsSpawned);
			powerupBuildup--;
		}
		
	}
	
	public void AddSpawners() {
		List<Plot> valid = ownedPlots.FindAll(delegate(Plot p) {return p.IsEmptyAndSafe(); });
		// Three dens go into each chunk, all drawn from the same list of empty and safe plots.
		FieldGenerator.GroundComponentPlots(valid, zombieDenPrefab);
		FieldGenerator.GroundComponentPlots(valid, zombieDenPrefab);
		FieldGenerator.GroundComponentPlots(valid, zombieDenPrefab);
	}
	
	
	public void AddZombies(int count) {
		// Get all the free spots
		List<Plot> valid = ownedPlots.FindAll(delegate(Plot p) {return p.IsEmpty(); });
		
		for(int i=0; i<count; i++) {
			// Each zombie is a fresh copy of a random prefab from zombieReferences.
			Zombie z = zombieReferences[UnityEngine.Random.Range(0, zombieReferences.Length)];
			Zombie r = (Zombie) Instantiate(z);
			
			FieldGenerator.ZombiePlots(valid, r);
		}
	}
	
	public void AddZombieTrigger() {
		List<Plot> valid = ownedPlots.FindAll(delegate(Plot p) {return p.IsEmpty(); });
		FieldGenerator.GroundComponentPlots(valid, zombieTrigger);
	}
	
	
	
	private void GenerateStrips(int length) {
		float minWidth = Level.Director().nextMinWidth;
		float maxWidth = Level.Director().nextMaxWidth;
		
		for(int i=0; i<length; i++) {
			// Rows start at startY, so after the loop endY is startY + length - 1; a length of
			// zero adds no plots.
			endY = startY + i;
			
			// After rounding, each edge shifts by -1, 0 or 1 per row.
			endXMin += Mathf.RoundToInt(UnityEngine.Random.Range(-1f,1f));
			endXMax += Mathf.RoundToInt(UnityEngine.Random.Range(-1f,1f));
			
			int width = endXMax - endXMin;
			
			// With minWidth 3 and width 1, the left edge moves out, and because the gap exceeds
			// one the right edge does too, giving width 3; a span that is too wide narrows the
			// same way.
			if(width < minWidth) {
				endXMin--;
				if(minWidth - width > 1) {
					endXMax++;
				}
			} 
			if (width > maxWidth) {
				if(width - maxWidth > 1) {
					endXMin++;
				}
				endXMax--;
			}
			
			ownedPlots.AddRange(FieldGenerator.GenStrip(endXMin, endXMax, endY, plotRef));
		}
		CalculateBoundingRect();
	}
	
	private void GenerateToWidth(int length, int targetWidth) {
		Debug.Log(string.Format("START: endXMin = {0}, endXMax = {1}, targetWidth = {2}", endXMin, endXMax, targetWidth));
		
		// The goal centre stays at the first row's midpoint for the whole chunk.
		float targetX = (endXMax + endXMin) * 0.5f;
		
		for(int i=0; i<length; i++) {
			endY = startY + i;
			
			// Mathf.Round sends halves to the even number, which matters for odd target widths.
			float goalMin = Mathf.Round(targetX - 0.5f*targetWidth);
			float goalMax = Mathf.Round(targetX + 0.5f*targetWidth);

			// Each edge moves at most one column per row toward its goal. A start span of 0 to 2
			// with target width 6 gives goals -2 and 4, reached after two rows: -1 to 3, then -2
			// to 4.
			if(endXMin - goalMin != 0) {
				endXMin += endXMin > goalMin ? -1 : 1;
			}
			
			if(endXMax - goalMax != 0) {
				endXMax += (endXMax > goalMax) ? -1 : 1;
			}

			ownedPlots.AddRange(FieldGenerator.GenStrip(endXMin, endXMax, endY, plotRef));
		}
		CalculateBoundingRect();
	}

	
	/// <summary>
	/// Draws the bounding rectangle's four edges on the ground plane, mapping rect y to world z.
	/// </summary>
	void OnDrawGizmos() {

		Gizmos.DrawLine(new Vector3(boundingRect.xMin, 0, boundingRect.yMin), new Vector3(boundingRect.xMax, 0, boundingRect.yMin));
		Gizmos.DrawLine(new Vector3(boundingRect.xMin, 0, boundingRect.yMin), new Vector3(boundingRect.xMin, 0, boundingRect.yMax));
		
		Gizmos.DrawLine(new Vector3(boundingRect.xMax, 0, boundingRect.yMax), new Vector3(boundingRect.xMin, 0, boundingRect.yMax));
		Gizmos.DrawLine(new Vector3(boundingRect.xMax, 0, boundingRect.yMax), new Vector3(boundingRect.xMax, 0, boundingRect.yMin));
		
	}
	
	public void ShowSolution() { 
	  foreach (var ownedPlot in ownedPlots) {
		  ownedPlot.ShowSolution();
	  }
	
	}
}
