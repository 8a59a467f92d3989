/*
 * Runs one level as a scene-wide singleton, with static accessors that return null until Start has
 * stored the instance. Update drives a state machine. LOADING calls PrepareLevel to spawn the
 * field and director, and LevelPrepared, called from elsewhere, moves the state to POPULATING.
 * PopulateLevel then spawns the player and enters PLAYING, where each frame's mouse and keyboard
 * input becomes shotgun shots, powerup placement and move orders. PlayerDied and Win end the
 * level, after which Update spawns the end menu once; pause handling, the zombie target stack and
 * a health-pack counter also live here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent (typeof(Inventory))]
public class Level : MonoBehaviour 
{
	#region Constants
	public static bool DEBUGGUI;
	
	public enum GameState {
		LOADING,
		POPULATING,
		PLAYING,
		WON,
		DEAD,
		PAUSED
	}
	#endregion
	
	
	#region Private Fields
	/// <summary>
	/// Set in Start. Before that the accessors return null, while LevelPrepared, Win and the target
	/// methods dereference it directly.
	/// </summary>
	private static Level instance;
	
	[System.NonSerialized] 
	public GameState state;
	
	public static bool CHEATS = true;
	
	public PauseMenu pauseMenuPrefab;
	private PauseMenu pauseMenu;
	
	/// <summary>
	/// Used as a stack of things zombies chase: PopulateLevel pushes the player first, and
	/// TastiestTarget returns the most recently added entry.
	/// </summary>
	private List<GameObject> zombieTargets;
	private List<Zombie> allZombies;
	private List<Flag> allFlags;
	
	private int availableHealthPacks;
	
	/// <summary>
	/// Set when the pause menu opens over a state that was already PAUSED, so HidePauseMenu leaves
	/// the game paused instead of resuming it.
	/// </summary>
	private bool wasPreviouslyPaused;
	#endregion
	
	
	#region References
	public FieldCreator fieldCreatorReference;
	public Player playerReference;
	public Director directorReference;
	
	private FieldCreator field;
	private Player player;
	private Inventory inventory;
	private Director director;
	private ComboSystem comboSystem;
	private LocalHighScores localHighScores;
	
	public MouseCursorChanger cursorReference;
	private MouseCursorChanger cursor;
	
	private HUDMaster hudMaster;
	
	public LevelEndMenu endMenuPrefab;
	private LevelEndMenu endMenu;
	#endregion
	
	public static FieldCreator Field() {
		return instance!=null?instance.field:null;
	}
	
	public static Player Player() {
		return instance!=null?instance.player:null;
	}
	public static Inventory GetInventory() {
		return instance!=null?instance.inventory:null;
	}
	
	public static Director Director() {
		return instance!=null?instance.director:null;
	}
	
	public static ComboSystem GetComboSystem() {
		return instance!=null?instance.comboSystem:null;
	}
	
	public static LocalHighScores GetLocalHighScores() {
		return instance!=null?instance.localHighScores:null;
	}
	
	public static HUDMaster GetHudMaster() {
		return instance!=null?instance.hudMaster:null;
	}
	
	// Use this for initialization
	void Awake()
	{
		// Awake runs before Start, so the level's statistics begin before any state or reference
		// is set up.
		Statistics.BeginLevel();
		Statistics.Increment(IntStat.levelLoaded);
		
		
		if(!Debug.isDebugBuild) {
			CHEATS = false;
			DEBUGGUI = false;
		}
	}
	
	void Start () 
	{	
		instance = this;
		
		state = GameState.LOADING;
		zombieTargets = new List<GameObject>();
		allZombies = new List<Zombie>();
		allFlags = new List<Flag>();
		
		// Resets the time scale, which Pause or the zombie highlight coroutine may have left at
		// zero.
		Time.timeScale = 1;
		
		cursor = (MouseCursorChanger) Instantiate(cursorReference);
		
		comboSystem = GetComponent<ComboSystem>();
		inventory = GetComponent<Inventory>();
		localHighScores = GetComponent<LocalHighScores>();
		
		// Found anywhere in the scene; every PLAYING frame calls CheckInput on it, so a HUDMaster
		// must exist by then.
		hudMaster = (HUDMaster) FindObjectOfType(typeof(HUDMaster));
		
		// Puzzle levels get the puzzle song and every other kind gets the speed song.
		if(GameSettings.l.kind == GameSettings.LevelSettings.Kind.Puzzle) {
			GameObject.Find("TheMaestro").GetComponent<Maestro>().PlaySong(Maestro.Kind.Puzzle);
		} else {
			GameObject.Find("TheMaestro").GetComponent<Maestro>().PlaySong(Maestro.Kind.Speed);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// PrepareLevel does not change state itself; the move to POPULATING comes only from
		// LevelPrepared.
		if(state == GameState.LOADING) {
			PrepareLevel();		
		} 
		if(state == GameState.POPULATING) {
			PopulateLevel();
		}
		if(state == GameState.DEAD || state == GameState.WON) {
			// endMenu doubles as a once-only guard, so end statistics and EndLevel are recorded a
			// single time however many frames the level stays ended.
			if(endMenu == null) {
				endMenu = (LevelEndMenu) Instantiate(endMenuPrefab);
				Statistics.Increment(IntStat.levelEnded);
				if(state == GameState.WON) {
					Statistics.Increment(IntStat.levelCompleted);
				}
				Statistics.EndLevel();
			}
		}
		
		if(state == GameState.PLAYING) {
			Statistics.Increment(IntStat.ticks);
			Statistics.Set(FloatStat.elapsedTime, Time.time - Statistics.LevelGet(FloatStat.startTime));
			
			// A "shift" action is a right-click press, or a left-click press while Ctrl, Alt or
			// Shift is held. For example, Alt plus left click sets this flag, which in turn clears
			// mouseDetected below.
			bool shiftDetected = Input.GetMouseButtonDown(1) 
					|| (Input.GetKey(KeyCode.LeftControl) 
					|| Input.GetKey(KeyCode.RightControl) 
					|| Input.GetKey(KeyCode.LeftAlt) 
					|| Input.GetKey(KeyCode.RightAlt) 
					|| Input.GetKey(KeyCode.LeftShift) 
					|| Input.GetKey(KeyCode.RightShift)) 
						&& Input.GetMouseButtonDown(0);

			bool mouseDetected = !shiftDetected && Input.GetMouseButtonDown(0);
			
			Ray mouseRay = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
			// When the HUD takes the input, nothing is aimed or placed this frame and the cursor
			// falls back to the None texture.
			if(hudMaster.CheckInput()) {
				cursor.ChangeCursor(Inventory.Item.None);
				player.ClearAttackTarget();
			} else {
				RaycastHit hit;
				bool didAttack = false;
				// Aiming needs at least one shotgun shell and a hit within 100 units on the masked
				// layers. Any such hit shows the shotgun cursor and sets didAttack, even if the
				// collider carries no Zombie.
				if(inventory.counts[Inventory.Item.Shotgun] > 0 && Physics.Raycast(mouseRay, out hit, 100, 512)) {
					Zombie zombie = hit.collider.gameObject.GetComponent<Zombie>();
			
					cursor.ChangeCursor(Inventory.Item.Shotgun);
					if(zombie != null) player.SetAttackTarget(zombie.transform);
					
					if(zombie != null && shiftDetected) {
						inventory.FireShotgun(zombie);
						Statistics.Increment(IntStat.totalActions);
					}
					
					didAttack = true;
			
				} else {
					cursor.ChangeCursor(Inventory.Item.None);
				}
			
			
			
				// The field ray runs even after a zombie hit, so the hovered plot still highlights
				// and can still take a move click; only the zombie hit keeps the aim.
				if(field.collider.Raycast(mouseRay, out hit, 100)) {
					
					// Without a shotgun aim this frame, hovering the field drops the player's
					// attack target.
					if(!didAttack) player.ClearAttackTarget();
					// The hit point is converted to grid coordinates to find the plot under the
					// cursor; a missing or blocked plot gets no highlight or action.
					Vector2 localPos = field.GlobalToGrid(hit.point);
					
					Plot plot = field.GetPlot(localPos.x, localPos.y);
				
					if(plot!=null && !plot.isBlocked) {
						
						plot.Hilight();
						
						if(!didAttack) {
							cursor.ChangeCursor(inventory.CheckNextPowerupForPlot(plot));
							if(shiftDetected) {
								inventory.ApplyPowerupToPlot(plot);
								Statistics.Increment(IntStat.totalActions);
							}
						}
						
						// A plain left click sends the player toward the exact hit point, not the
						// plot centre.
						if(mouseDetected) {
							player.GetComponent<MouseController>().SetTarget(hit.point);
							plot.ClickHilight();
							Statistics.Increment(IntStat.totalActions);
						}
					}
				}
			}
			
			// Escape opens the pause menu while playing and, through ShowPauseMenu, closes it
			// while paused.
			if(Input.GetKeyDown(KeyCode.Escape)) {
				ShowPauseMenu();
			}	
			
		} else if(state == GameState.PAUSED) {
			if(Input.GetKeyDown(KeyCode.Escape)) {
				ShowPauseMenu();
			}	
			
		}
	}
	
	
	private void PrepareLevel() {
		field = (FieldCreator) Instantiate(fieldCreatorReference, Vector3.zero, Quaternion.identity);
		
		director = (Director) Instantiate(directorReference);
	}
	
	
	private void PopulateLevel() {
		// Put player at the start spot
		player = (Player) Instantiate(playerReference, Vector3.zero, Quaternion.identity);
		// As the first target, the player is what TastiestTarget returns until something else is
		// added.
		zombieTargets.Add(player.gameObject);
		
		Plot startPlot = field.GetPlot(0,0);
		field.ClearFeatures(startPlot);
		player.transform.position = startPlot.transform.position;
		
		
		// Point the camera at the player
		FollowCamera cam = Camera.mainCamera.GetComponent<FollowCamera>();
		if(cam != null) {
			cam.target = player.transform;
		}
		
		
		state = GameState.PLAYING;
		
		Statistics.Increment(IntStat.levelStarted);
		Statistics.Set(FloatStat.startTime, Time.time);
		
	}
	
	
	public static void LevelPrepared() {
		instance.state = GameState.POPULATING;
	}
	

	public static void PlayerDied() {
		// A death reported after winning is ignored, so the score is not submitted a second time.
		if(instance.state == GameState.WON) {
			return;
		}
		
		instance.state = GameState.DEAD;
		// Both ending paths submit the inventory score under the fixed name "Player1" and stop
		// music and tutorials through objects found by name.
		instance.localHighScores.SubmitScore("Player1",instance.inventory.score);
		
		GameObject.Find("TheMaestro").GetComponent<Maestro>().StopSong();
		GameObject.Find("Tutorializer").GetComponent<Tutorializer>().CancelAllTutorials();
	}
	
	public static void Win() {
		instance.state = GameState.WON;
		instance.localHighScores.SubmitScore("Player1",instance.inventory.score);
		GameObject.Find("TheMaestro").GetComponent<Maestro>().StopSong();
		GameObject.Find("Tutorializer").GetComponent<Tutorializer>().CancelAllTutorials();
	}
	
	
	public static GameObject TastiestTarget() {
		if(instance.zombieTargets.Count == 0) {
			return null;
		}
		return instance.zombieTargets[instance.zombieTargets.Count-1];
	}
	
	public static void AddZombieTarget(GameObject target) {
		instance.zombieTargets.Add(target);
	}
	
	public static void RemoveZombieTarget(GameObject target) {
		instance.zombieTargets.Remove(target);
	}
	
	/// <summary>
	/// Asks every zombie in allZombies to pick a target again through its CharacterControllerBase.
	/// </summary>
	public static void AllZombiesRetarget() {
		foreach(Zombie z in instance.allZombies) {
			z.GetComponent<CharacterControllerBase>().GetNewTarget();
		}
		
	}
	
	void OnDrawGizmos() {
		Gizmos.DrawCube(transform.position, Vector3.one);
	}
	
	
	
	
	
	/// <summary>
	/// Acts as a toggle. An open menu is told to resume and nothing else happens; otherwise a menu
	/// is created and the game pauses, unless it was already paused.
	/// </summary>
	public static void ShowPauseMenu() {
		if(instance.pauseMenu != null) {
			// is already paused, unpause
			instance.pauseMenu.ResumeCommand();
			return;
			
		} else {
			instance.pauseMenu = (PauseMenu) Instantiate(instance.pauseMenuPrefab);
		}
		
		if(instance.state == GameState.PAUSED) {
			// Was already paused before, don't unpause!
			instance.wasPreviouslyPaused = true;
		} else {
			Pause();
		}
		
		// Clears input for the rest of the frame, so the Escape press that opened the menu is not
		// read again.
		Input.ResetInputAxes();
	}

	/// <summary>
	/// Expects pauseMenu to be set. It destroys that menu and then resumes, unless the game had
	/// been paused before the menu opened.
	/// </summary>
	public static void HidePauseMenu() {
		Destroy(instance.pauseMenu.gameObject);
		
		if(instance.wasPreviouslyPaused) {
			// Was already paused before, don't unpause!
			instance.wasPreviouslyPaused = false;
		} else {
			Unpause();
		}
	}

	public static void Pause() {
		if(instance!=null) {
			instance.state = GameState.PAUSED;	
		}
		
		// The time scale drops to zero even when no Level instance exists.
		Time.timeScale = 0;
	}
	
	public static void Unpause() {
		if(instance!=null) {
			instance.state = GameState.PLAYING;
		}
		Time.timeScale = 1;
		Input.ResetInputAxes();
	}
	
	/// <summary>
	/// Freezes game time and pans the camera to the trigger, then to the spawn chunk, then back to
	/// the player. At each stop it waits until the camera is within 0.1 units, holding one real
	/// second at the first two, and restores the previous time scale at the end.
	/// </summary>
	public static IEnumerator HilightZombiesCoroutine(ZombieTrigger trigger, PathChunk spawnChunk) {
		float oldTimeScale = Time.timeScale;
		
		Time.timeScale = 0;
		
		FollowCamera cam = Camera.mainCamera.GetComponent<FollowCamera>();
		
		cam.target = trigger.transform;
		
		yield return null;
			
		while(cam.DistanceFromTarget() > 0.1f) {
			yield return null;
		}
		
		// realtimeSinceStartup keeps advancing while timeScale is zero, so this wait still lasts
		// one second.
		float finishTime = Time.realtimeSinceStartup + 1;
		while(Time.realtimeSinceStartup < finishTime) {
			yield return null;
		}
		
		
		cam.target = spawnChunk.transform;
		
		yield return null;
			
		while(cam.DistanceFromTarget() > 0.1f) {
			yield return null;
		}
		
		finishTime = Time.realtimeSinceStartup + 1;
		while(Time.realtimeSinceStartup < finishTime) {
			yield return null;
		}
		
		cam.target = Level.Player().transform;
		
		yield return null;
			
		while(cam.DistanceFromTarget() > 0.1f) {
			yield return null;
		}
		
		
		
		
		Time.timeScale = oldTimeScale;
	}
	
	
	/// <summary>
	/// Returns the live list, so changes made by callers show up in Level itself.
	/// </summary>
	public static List<Zombie> AllZombies() {
		return instance.allZombies;
	}
	
	public static List<Flag> AllFlags() {
		return instance.allFlags;
	}
	
	public static void AddHealthPack() {
		instance.availableHealthPacks++;
	}
	
	public static void RemoveHealthPack() {
		instance.availableHealthPacks--;
	}
	
	/// <summary>
	/// Reports one fewer than the counter, never below zero: a count of 3 gives 2, and a count of 0
	/// or 1 gives 0.
	/// </summary>
	public static int AvailableHealthPacks() {
		return Mathf.Max(instance.availableHealthPacks-1, 0);
	}
	
}
