/*
 * Keeps the player's powerup counts, their caps and the time each was last spent, and turns plot
 * taps and key presses into uses. Update fires the revealer on Space or Backspace, spends any
 * invincibility at once, applies cheat keys and pushes counts and score to the HUD each frame.
 * CheckNextPowerupForPlot predicts the plot action that ApplyPowerupToPlot performs, and every
 * count change goes through AdjustCount, which clamps and records statistics.
 */
using UnityEngine;
using System.Collections.Generic;

public class Inventory : MonoBehaviour {

	/// <summary>
	/// Remove and None have no dictionary entries and only come back from CheckNextPowerupForPlot,
	/// so indexing counts with them throws KeyNotFoundException.
	/// </summary>
	public enum Item {
		Flag, Landmine, Lure, Shotgun, Invincible, Revealer, Health, Remove=254, None=255
	}

	public Flag flagPrefab;
	public MineFlag mineFlagPrefab;
	public Landmine landminePrefab;
	public Lure lurePrefab;
	public MineLure mineLurePrefab;
	public Revealer revealerPrefab;
	public ShotgunBlast shotgunBlastPrefab;

	public Dictionary<Item, int> counts;
	public Dictionary<Item, int> maxCounts;
	public Dictionary<Item, float> lastUsed;

	private HUDMaster hudMaster;

	[System.NonSerialized]
	public int score;

	void Start() {
		// The dictionaries stay null until this Start runs.
		counts = new Dictionary<Item, int>();
		counts.Add(Item.Flag, 1);
		counts.Add(Item.Landmine, 0);
		counts.Add(Item.Lure, 0);
		counts.Add(Item.Shotgun, 0);
		counts.Add(Item.Invincible, 0);
		counts.Add(Item.Revealer, 0);
		counts.Add(Item.Health, 3);
		maxCounts = new Dictionary<Item, int>();
		maxCounts.Add(Item.Flag, 1); //not used
		maxCounts.Add(Item.Landmine, 6);
		maxCounts.Add(Item.Lure, 6);
		maxCounts.Add(Item.Shotgun, 70);
		maxCounts.Add(Item.Invincible, 1);
		maxCounts.Add(Item.Revealer, 6);
		maxCounts.Add(Item.Health, 3);

		lastUsed = new Dictionary<Item, float>();
		lastUsed.Add(Item.Flag, 0);
		lastUsed.Add(Item.Landmine, 0);
		lastUsed.Add(Item.Lure, 0);
		lastUsed.Add(Item.Shotgun, 0);
		lastUsed.Add(Item.Invincible, 0);
		lastUsed.Add(Item.Revealer, 0);
		lastUsed.Add(Item.Health, 0);
		hudMaster = FindObjectOfType(typeof(HUDMaster)) as HUDMaster;
	}
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Backspace)) {
			TriggerRevealer();
		}
		// A collected invincibility is spent on the next Update, so it acts as an instant pickup
		// rather than a stored one.
		if (counts[Item.Invincible] > 0) {
			TriggerInvincible();
		}
		if (Level.CHEATS && Input.GetKeyDown(KeyCode.Q)) {
			AdjustCount(Item.Landmine, 1);
		}
		if (Level.CHEATS && Input.GetKeyDown(KeyCode.W)) {
			AdjustCount(Item.Lure, 1);
		}
		if (Level.CHEATS && Input.GetKeyDown(KeyCode.E)) {
			AdjustCount(Item.Shotgun, 1);
		}
		if (Level.CHEATS && Input.GetKeyDown(KeyCode.R)) {
			AdjustCount(Item.Invincible, 1);
		}
		if (Level.CHEATS && Input.GetKeyDown(KeyCode.T)) {
			AdjustCount(Item.Revealer, 1);
		}
		if (Level.CHEATS && Input.GetKeyDown(KeyCode.A)) {
			AdjustCount(Item.Health, 1);
		}

		if (hudMaster != null) {
			hudMaster.SetLures(counts[Item.Lure]);
			hudMaster.SetBombs(counts[Item.Landmine]);
			hudMaster.SetRadars(counts[Item.Revealer]);
			hudMaster.SetShotgunRounds(counts[Item.Shotgun]);
			hudMaster.SetHealth(counts[Item.Health]);
			hudMaster.SetScore(score);
		}
	}

	public void TriggerRevealer() {
		
		// With no player, as after death, there is no plot to use a revealer on.
		if (Level.Player() == null) return;
		Plot p = Level.Field().NearestPlot(Level.Player().transform.position);
		if (counts[Item.Revealer] > 0) {
			AdjustCount(Item.Revealer, -1);
			p.SetSurfaceComponent(revealerPrefab, false);
		}
	}
	/// <summary>
	/// Mirrors ApplyPowerupToPlot branch for branch, in the same test order, so the result names
	/// what applying would do: Landmine on a revealed plot with bombs, Lure on a flagged plot with
	/// lures, Remove on a flag without lures or on a lure, Flag on a mine lure or an empty plot,
	/// otherwise None. Changing one method means changing the other.
	/// </summary>
	public Inventory.Item CheckNextPowerupForPlot(Plot p) {
		if (p.isRevealed) {
			//Blow this thing up!
			if (counts[Item.Landmine] > 0) {
				return Item.Landmine;
			}
		} else if (p.GetSurfaceComponent<MineFlag>() != null) {
			if (counts[Item.Lure] > 0) {
				return Item.Lure;
			}
		} else if (p.GetSurfaceComponent<Flag>() != null) {
			if (counts[Item.Lure] > 0) {
				return Item.Lure;
			} else {
				return Item.Remove;
			}
		} else if (p.GetSurfaceComponent<MineLure>() != null) {
			return Item.Flag;
		} else if (p.GetSurfaceComponent<Lure>() != null) {
			return Item.Remove;
		} else if (!p.HasSurfaceComponent()) {
			return Item.Flag;
		}

		return Item.None;
	}
		
	/// <summary>
	/// With no bombs a revealed plot is left as it is, and with no lures a plain flag is cleared.
	/// </summary>
	public void ApplyPowerupToPlot(Plot p) {
		if (p.isRevealed) {
			//Blow this thing up!
			if (counts[Item.Landmine] > 0) {
				AdjustCount(Item.Landmine, -1);
				p.SetSurfaceComponent(landminePrefab, false);
			}
		} else if (p.GetSurfaceComponent<MineFlag>() != null) {
			if (counts[Item.Lure] > 0) {
				AdjustCount(Item.Lure, -1);
				p.SetSurfaceComponent(mineLurePrefab, false);
			}
		} else if (p.GetSurfaceComponent<Flag>() != null) {
			if (counts[Item.Lure] > 0) {
				AdjustCount(Item.Lure, -1);
				p.SetSurfaceComponent(lurePrefab, false);
			} else {
				p.SetSurfaceComponent(null, false);
			}
		} else if (p.GetSurfaceComponent<MineLure>() != null) {
			// Taking back a lure refunds it through AdjustCount, so the statistics count it as
			// collected and the count cannot pass the cap of 6.
			AdjustCount(Item.Lure, 1);
			p.SetSurfaceComponent(mineFlagPrefab, false);
		} else if (p.GetSurfaceComponent<Lure>() != null) {
			AdjustCount(Item.Lure, 1);
			p.SetSurfaceComponent(null, false);
		} else if (!p.HasSurfaceComponent()) {
			//We use flags infrequently so no need for a button, just set this here
			//and the button will "get" it when p.GetSurfaceComponent is called
			lastUsed[Item.Flag] = Time.time;
			p.SetSurfaceComponent(flagPrefab, false);
		}

	}

	private void TriggerInvincible() {
		Level.Player().MakeInvincible(Player.InvincibilityType.Powerup);
		AdjustCount(Item.Invincible, -1);
	}

	/// <summary>
	/// The blast spawns at the zombie's position, and nothing happens once no rounds are left.
	/// </summary>
	public void FireShotgun(Zombie z) {
		if (counts[Item.Shotgun] > 0) {
			Instantiate(shotgunBlastPrefab, z.transform.position, Quaternion.identity);
			AdjustCount(Item.Shotgun, -1);
		}
	}

	/// <summary>
	/// The score lives on this Inventory, and both statistics receive the running total rather than
	/// the increment.
	/// </summary>
	public void CollectCoin() {
		score++;
		Statistics.Set(IntStat.totalScoreAttained, score);
		Statistics.Max(IntStat.highestScoreAttained, score);
	}

	/// <summary>
	/// Clamps the new count to 0..maxCounts, but the statistics get the requested adjustment rather
	/// than the applied one: 5 landmines plus 3 ends at 6 yet adds 3 to bombCollected. Only
	/// spending, a negative adjustment, updates lastUsed, and a zero adjustment changes nothing.
	/// </summary>
	public void AdjustCount(Item item, int adjustment) {
		counts[item] += adjustment;
		if (counts[item] > maxCounts[item]) {
			counts[item] = maxCounts[item];
		}
		if (counts[item] < 0) {
			counts[item] = 0;
		}

		if (adjustment > 0) {
			Statistics.Add(IntStat.powerupsCollected, adjustment);
			if (item == Item.Invincible) {
				Statistics.Add(IntStat.invincibleCollected, adjustment);
			} else if (item == Item.Health) {
				Statistics.Add(IntStat.healthCollected, adjustment);
			} else if (item == Item.Landmine) {
				Statistics.Add(IntStat.bombCollected, adjustment);
			} else if (item == Item.Lure) {
				Statistics.Add(IntStat.lureCollected, adjustment);
			} else if (item == Item.Revealer) {
				Statistics.Add(IntStat.revealerCollected, adjustment);
			} else if (item == Item.Shotgun) {
				Statistics.Add(IntStat.shotgunCollected, adjustment);
			} 
		} else if (adjustment < 0) {
			lastUsed[item] = Time.time;
			Statistics.Add(IntStat.powerupsUsed, -adjustment);
			if (item == Item.Invincible) {
				Statistics.Add(IntStat.invincibleUsed, -adjustment);
			} else if (item == Item.Health) {
				Statistics.Add(IntStat.healthUsed, -adjustment);
			} else if (item == Item.Landmine) {
				Statistics.Add(IntStat.bombUsed, -adjustment);
			} else if (item == Item.Lure) {
				Statistics.Add(IntStat.lureUsed, -adjustment);
			} else if (item == Item.Revealer) {
				Statistics.Add(IntStat.revealerUsed, -adjustment);
			} else if (item == Item.Shotgun) {
				Statistics.Add(IntStat.shotgunUsed, -adjustment);
			} 
		}
	}
}
