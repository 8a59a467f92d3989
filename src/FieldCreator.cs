/*
 * Builds and owns the ordered list of path chunks that make up the level, and answers grid queries
 * about it. Start applies the tile set and reveal rules, places a start-capped chunk, and then
 * signals Level.LevelPrepared. Director then appends chunks through AddChunk and closes the field
 * with MakeEnd. Each new chunk continues from the last one's end, so the last list entry is always
 * the furthest chunk. Plot lookup goes through the FieldGraphNode root. Stepping and revealing
 * spread from a plot to its eight neighbours. Zombie spawning activates whichever ZombieDen in the
 * scene scores highest.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Adds surface components, ground components and loot to the level
/// </summary>
public class FieldCreator : MonoBehaviour {
	/// <summary>
	/// Each array is indexed by GameSettings.l.tileSet, so every array needs an entry at that
	/// index.
	/// </summary>
	public Texture2D [] groundTextures;
	public Texture2D [] borderTextures;
	public Texture2D [] boundsTextures;
	public Color [] backgroundColors;
	
	public Material groundMaterial;
	public Material borderMaterial;
	public Material boundsMaterial;
	
	public PathChunk chunkRef;
	/// <summary>
	/// Chunks are kept in forward order, which GeneratedLength, GetForwardChunk and ShowSolution
	/// depend on.
	/// </summary>
	private List<PathChunk> chunks;
	
	/// <summary>
	/// These are the eight surrounding cells, with the centre excluded.
	/// </summary>
	private Vector2 [] nearbyOffsets;
	public GroundRules revealRules;
	
	private bool zombiesSpawned = false;
	
	//Use this for initialization
	void Start () {
		nearbyOffsets = new Vector2[] {
			new Vector2(-1,-1),
			new Vector2(0,-1),
			new Vector2(1,-1),
			new Vector2(-1,0),
			new Vector2(1,0),
			new Vector2(-1,1),
			new Vector2(0,1),
			new Vector2(1,1)
		};
		
		// AddComponent runs Awake before the costs are assigned, so Awake is run again once they
		// are set.
		revealRules = gameObject.AddComponent<GroundRules>();
		revealRules.mineCost = 1;
		revealRules.obstacleCost = -1;
		revealRules.flagCost = 1;
		revealRules.powerupCost = -1;
		revealRules.Awake();
		
		groundMaterial.mainTexture = groundTextures[GameSettings.l.tileSet];
		borderMaterial.mainTexture = borderTextures[GameSettings.l.tileSet];
		boundsMaterial.mainTexture = boundsTextures[GameSettings.l.tileSet];
		Camera.mainCamera.backgroundColor = backgroundColors[GameSettings.l.tileSet];
		
		FieldGraphNode.SetRoot(new FieldGraphNode(2, .5f, .5f));
		
		chunks = new List<PathChunk>();
		
		PathChunk startchunk = (PathChunk) GameObject.Instantiate(chunkRef);
		startchunk.Init(-1, 1, -3, 4, 12);
		startchunk.AddStartcap();
		chunks.Add(startchunk);
		
		//Fixes full-collider
		BoxCollider box = collider as BoxCollider;
		// The box is 1000×1000 and one unit thick, with its top face at local y = 0.
		box.center = new Vector3(0, -.5f, 0);
		box.size = new Vector3(1000,1,1000);
		gameObject.layer = 10;
		
		Level.LevelPrepared();
	}
	
	void Update() {
		if(Level.CHEATS && Input.GetKeyDown(KeyCode.P)) {
			SpawnZombie(100);
		}
	}
	
	public void AddChunk(int length, bool mine) {
		PathChunk last = chunks[chunks.Count-1];
		
		PathChunk next = (PathChunk) GameObject.Instantiate(chunkRef);
		// The new chunk keeps the previous x range and starts one row past the previous end.
		next.Init(last.endXMin, last.endXMax, last.endY+1, length);
		
		if(mine) {
			// This reads the density that Director set just before calling AddChunk.
			next.AddMinefield(Level.Director().nextMineDensity);
		}
		
		next.AddPowerups();
		
		next.AddSpawners();
		
		chunks.Add(next);
	}
	
	public int GeneratedLength() {
		PathChunk last = chunks[chunks.Count-1];
		// Director compares this end row with the player's z to decide whether more chunks are
		// needed.
		return last.endY;
	}
	
	public PathChunk GetNearestChunk(Vector3 position) {
		foreach(PathChunk chunk in chunks) {
			// World x and z map to the chunk rect's x and y; the first containing chunk wins, and
			// null comes back if none contains the point.
			if(chunk.boundingRect.Contains(new Vector2(position.x, position.z))) {
				return chunk;
			}
		}
		return null;
	}
	
	public void MakeEnd() {
		Debug.Log("Making end!");
		
		PathChunk last = chunks[chunks.Count-1];
		
		PathChunk next = (PathChunk) GameObject.Instantiate(chunkRef);
		// The final chunk carries the end cap, and Director stops generating after it.
		next.Init(last.endXMin, last.endXMax, last.endY+1, 7, 7);
		next.AddEndcap();
		
		chunks.Add(next);
	}
	
	public PathChunk GetForwardChunk(PathChunk chunk) {
		int myIndex = chunks.IndexOf(chunk);
		int forward = myIndex+1;
		
		if(forward < chunks.Count) {
			return chunks[forward];
		} else {
			return null;
		}
	}
	
	public bool SpawnZombie(float maxDifficulty) {
		ZombieDen[] dens = (ZombieDen[]) UnityEngine.Object.FindObjectsOfType(typeof(ZombieDen));
		List<ZombieDen> denList = new List<ZombieDen>(dens);
		// The dens are sorted by descending SpawnScore, so the best den comes first.
		denList.Sort(delegate(ZombieDen a, ZombieDen b) {
			if(a.SpawnScore() > b.SpawnScore()) {
				return -1;
			} else if(a.SpawnScore() < b.SpawnScore()) {
				return 1;
			} else {
				return 0;
			}
		});
		
		// Scores 0.3, 0 and 1.2 activate the 1.2 den; when no den scores above 0, nothing spawns
		// and false is returned.
		if(denList.Count > 0 && denList[0].SpawnScore() > 0f) {
			denList[0].Activate(maxDifficulty);
			return true;
		} else {
			return false;
		}
	}
	
	public void SpawnRearZombies(ZombieTrigger trigger) {
		// This runs only once per field instance.
		if(!zombiesSpawned) {
			PathChunk trigchunk = chunks[chunks.Count-1];
			//Find out where the player is, check a wide area behind them
			float rearDistance = 8;
			// The scan walks backward to the first chunk ending more than 8 behind the player; at
			// z 30, ends of 40, 25 and 18 stop at 18. If no chunk qualifies, chunks[0] is used.
			for(int i = chunks.Count-1; i >= 0; i--) {
				trigchunk = chunks[i];
				if(trigchunk.endY < Level.Player().transform.position.z - rearDistance) {
					break;
				}
			}
			
			trigchunk.AddZombies(8);
			zombiesSpawned = true;
			
			//Debug: Flash the plot using the trigger, so we know
			StartCoroutine(Level.HilightZombiesCoroutine(trigger, trigchunk));
		}
	}
	
	public Plot StepOnNearestPlot(Character character) {
		return StepOnNearestPlot(character, false);
	}
	
	public Plot StepOnNearestPlot(Character character, bool reveal) {
		//Find nearest plot
		Plot p = NearestPlot(character.transform.position);
		
		//Check if they're close enough
		Vector3 diff = p.transform.position - character.transform.position;
		diff.y = 0;
		float MIN_PLOT_DISTANCE = 0.4f;
		// The distance is horizontal only, and squares are compared, so the plot must lie within
		// 0.4 units.
		if(diff.sqrMagnitude > MIN_PLOT_DISTANCE*MIN_PLOT_DISTANCE) {
			return null;
		}
		
		//Step on it!
		StepOnPlot(p, character, reveal);
		
		return p;
	}
	
	public void StepOnPlot(Plot plot, Character character, bool reveal) {		
		plot.StepOn(character);
		
		if(reveal) {
			plot.Reveal();
			// With no adjacent mines all eight neighbours are revealed; otherwise only the
			// non-traversable ones are.
			RevealNearbyNodes(plot.X, plot.Y, plot.nearbyMines != 0);
			
			Vector2 [] neighbors = new Vector2[] {
				new Vector2(-1,0), new Vector2(1,0), new Vector2(0,-1), new Vector2(0, 1)
			};
			// The reveal also spreads through already-revealed orthogonal neighbours.
			foreach(Vector2 n in neighbors) {
				var neighbor = Level.Field().GetPlot(plot.X + n.x, plot.Y + n.y);
				if(neighbor != null && neighbor.isRevealed) {
					if(!neighbor.isBlocked && neighbor.nearbyMines == 0) {
						// Here nearbyMines is 0, so false is passed and every neighbour of that
						// plot is revealed.
						RevealNearbyNodes(neighbor.X, neighbor.Y, neighbor.nearbyMines != 0);
					} else if(neighbor.isBlocked) {
						// A blocked neighbour reveals only its own non-traversable surroundings.
						RevealNearbyNodes(neighbor.X, neighbor.Y, true);
					}
				}
			}
		}
	}
	
	public Plot NearestPlot(Vector3 position) {
		return GetPlot(position.x, position.z);
	}
	
	public Vector2 GlobalToGrid(Vector3 glob) {
		return new Vector2(glob.x, glob.z);
	}
	
	public void ClearFeatures(Plot p) {
		p.SetGroundComponent(null, false);
		p.SetSurfaceComponent(null, false);
		// Neighbour mine counts are recomputed, so their numbers match the cleared plot.
		foreach(Plot node in GetNearbyNodes(p.X, p.Y)) {
			node.UpdateNearbyMines();
		}
	}
	
	public void RevealNearbyNodes(float x, float y, bool obstructedOnly) {
		foreach(Plot n in GetNearbyNodes(x, y)) {
			// Traversability is judged by the costs set in Start.
			if(!obstructedOnly || !n.Traversible(revealRules)) {
				n.Reveal();
			}
		}
	}
	
	public List<Plot> GetNearbyNodes(float x, float y) {
		List<Plot> nodes = new List<Plot>();
		foreach(Vector2 offset in nearbyOffsets) {
			float x2 = x + offset.x;
			float y2 = y + offset.y;
			Plot node = GetPlot(x2, y2);
			if(node != null) {
				nodes.Add(node);
			}
		}
		return nodes;
	}
	
	public Plot GetPlot(float x, float y) {
		return FieldGraphNode.Root().GetNode(x, y);
	}
	
	public void ShowSolution(Vector3 locus) {
		PathChunk chunk = GetNearestChunk(locus);
		chunk.ShowSolution();
		int myIndex = chunks.IndexOf(chunk);
		// The solution is also shown for the chunk directly after and the chunk directly before,
		// when they exist.
		if(chunks.Count > myIndex + 1) {
			PathChunk afterChunk = chunks[myIndex + 1];
			afterChunk.ShowSolution();
		}
		if(myIndex - 1 >= 0) {
			PathChunk beforeChunk = chunks[myIndex - 1];
			beforeChunk.ShowSolution();
		}
	}

}
