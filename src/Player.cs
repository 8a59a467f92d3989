/*
 * Runs the player character on top of Character. Each Update settles its state from pathing,
 * aiming and hit recovery, steps on the nearest plot, animates and ends invincibility, swaps body
 * textures for damage and shotgun, and shades doodads on the plots around it. DealDamage spends
 * health through the Inventory and then either kills, with Kill recording the cause in Statistics,
 * or starts a short hit-recovery invincibility that blocks further damage.
 */
using UnityEngine;

public class Player : Character {

	public enum InvincibilityType {
		None, HitRecovery, Powerup
	}
	
	public Invincible invincibilityEffectPrefab;
	private Invincible invincibleEffect;

	public float invincibilityTime = 5;
	public float invincibilityWarnTime = 2;
	private float invincibleEndTime;
	private InvincibilityType invincibilityType;

	public float hitRecoveryTime = 2;
	public float hitAnimationTime = .5f; 

	public Texture2D defaultTexture;
	public Texture2D gunTexture;
	public Texture2D defaultDamagedTexture;
	public Texture2D gunDamagedTexture;
	private bool shotgunEquipped;
	private bool visiblyDamaged;
	private bool shotgunAimed;
	
	public GameObject damagedPrefab;
	public AudioClip damagedSound;

	private Vector3[] doodadsToShade;

	override public void Start() {
		base.Start();
		shotgunAimed = false;
		gameObject.layer = 8; //Player
		// World offsets whose nearest plots get ShadeDoodad every frame; the pattern reaches one
		// unit north but four south and widens toward the south-east.
		doodadsToShade = new Vector3[] {
			new Vector3(-1, 0, 1), new Vector3(0, 0, 1), new Vector3(1, 0, 1),
			new Vector3(-1, 0, 0), new Vector3(1, 0, 0),
			new Vector3(-1, 0 ,-1), new Vector3(0, 0 ,-1), new Vector3(1, 0 ,-1), new Vector3(2, 0 ,-1),
			new Vector3(-1, 0 ,-2), new Vector3(0, 0 ,-2), new Vector3(1, 0 ,-2), new Vector3(2, 0 ,-2), new Vector3(3, 0 ,-2),
			new Vector3(0, 0 ,-3), new Vector3(1, 0 ,-3), new Vector3(2, 0 ,-3), new Vector3(3, 0 ,-3),
			new Vector3(1, 0 ,-4), new Vector3(2, 0 ,-4)
		};
	}

	override public void Update () {
		base.Update();

		// TakeDamage lasts a single frame here unless hit recovery below sets it again, and Windup
		// follows shotgunAimed only from Idle.
		if (characterState == CharacterState.TakeDamage) {
			characterState = CharacterState.Traveling;
		} else if (characterState == CharacterState.Idle && shotgunAimed) {
			characterState = CharacterState.Windup;
		} else if (characterState == CharacterState.Windup && !shotgunAimed) {
			characterState = CharacterState.Idle;
		}
		
		// Pathing wins over aiming: while the controller paths the state is Traveling, and a
		// stopped Traveling falls back to Idle.
		if (!controller.IsPathing() && characterState == CharacterState.Traveling) {
			characterState = CharacterState.Idle;
		} else if (controller.IsPathing()) {
			characterState = CharacterState.Traveling;
		}

		if (Level.Field() != null) {
			Level.Field().StepOnNearestPlot(this, true);
		}

		if (invincibilityType != InvincibilityType.None) {
			float currentTime = Time.time;
			if (invincibilityType == InvincibilityType.Powerup) {

				//Flash during warning
				if (Time.time + invincibilityWarnTime > invincibleEndTime) {
					// Within the last invincibilityWarnTime seconds the clock runs four times
					// faster, so the pulse period drops from 2/3 s to 1/6 s; with the defaults
					// that is the last 2 of 5 seconds.
					currentTime *= 4;
				} 

				// The sine is mapped into 0..1 and drives a purple tint, with red at half the
				// blue.
				float newIntensity = (Mathf.Sin(currentTime*Mathf.PI*3)*0.5f + 0.5f);
				model.GetComponent<MeshRenderer>().material.SetColor("_TintAndAlpha", new Color(newIntensity*0.5f, 0, newIntensity, 1));
			} else if (invincibilityType == InvincibilityType.HitRecovery) {
				// For the first hitAnimationTime seconds the player is held in TakeDamage: a hit
				// at t=10 with the defaults ends at 12, and 10 + 1.5 < 12 holds until t=10.5,
				// after which the remaining 1.5 s blink.
				if (Time.time + (hitRecoveryTime - hitAnimationTime) < invincibleEndTime) {
					characterState = CharacterState.TakeDamage;
				} else {
					//The usual flash during warning
					float mod = currentTime % .25f;
					// Alpha alternates every 0.125 s, .75 and then .25.
					float alpha = mod < .125f ? .75f : .25f;
					model.GetComponent<MeshRenderer>().material.SetColor("_TintAndAlpha", new Color(.5f, .5f, .5f, alpha));
				}
			}

			if (Time.time > invincibleEndTime) {
				MakeVincible();
			}
		}

		bool updateVisualState = false;
		// The damaged look applies whenever health is below its cap; the flag flips only on a
		// change, so textures are set only on a transition.
		if (visiblyDamaged && Level.GetInventory().counts[Inventory.Item.Health] == Level.GetInventory().maxCounts[Inventory.Item.Health]) {
			visiblyDamaged = false;
			updateVisualState = true;
		} else if (!visiblyDamaged && Level.GetInventory().counts[Inventory.Item.Health] < Level.GetInventory().maxCounts[Inventory.Item.Health]) {
			visiblyDamaged = true;
			updateVisualState = true;
		}
		// Because updateVisualState is set, the block below replaces the texture set in these
		// branches with the one matching both flags.
		if (!shotgunEquipped && Level.GetInventory().counts[Inventory.Item.Shotgun] > 0) {
			shotgunEquipped = true;
			updateVisualState = true;
			model.renderer.material.mainTexture = gunTexture;
		} else if (shotgunEquipped && Level.GetInventory().counts[Inventory.Item.Shotgun] == 0) {
			shotgunEquipped = false;
			updateVisualState = true;
			model.renderer.material.mainTexture = gunDamagedTexture;
		}

		if (updateVisualState) {
			if (!visiblyDamaged) {
				if (!shotgunEquipped) {
					model.renderer.material.mainTexture = defaultTexture;
				} else {
					model.renderer.material.mainTexture = gunTexture;
				}
			} else {
				if (!shotgunEquipped) {
					model.renderer.material.mainTexture = defaultDamagedTexture;
				} else {
					model.renderer.material.mainTexture = gunDamagedTexture;
				}
			}
		}

		ShadeDoodads();
	}

	/// <summary>
	/// PlayerDied is told before base.Kill, and the cause is then recorded from the killer's
	/// component, with mine deaths split by whether the player set the blast off.
	/// </summary>
	override public void Kill(Transform killerLocation) {
		Level.PlayerDied();
		base.Kill(killerLocation);
		Statistics.Increment(IntStat.deaths);
		Zombie z = killerLocation.GetComponent<Zombie>();
		if (z != null) {
			Statistics.Increment(IntStat.deathsByZombie);
			if (z.kind == Zombie.Kind.Bear) {
				Statistics.Increment(IntStat.deathsByBear);
			} else if (z.kind == Zombie.Kind.Fox) {
				Statistics.Increment(IntStat.deathsByFox);
			} else if (z.kind == Zombie.Kind.Rabbit) {
				Statistics.Increment(IntStat.deathsByRabbit);
			} else if (z.kind == Zombie.Kind.Snail) {
				Statistics.Increment(IntStat.deathsBySnail);
			} else if (z.kind == Zombie.Kind.Wolf) {
				Statistics.Increment(IntStat.deathsByWolf);
			} 
		} else if (killerLocation.GetComponent<ZombieBlast>()) {
			Statistics.Increment(IntStat.deathsByZombie);
			Statistics.Increment(IntStat.deathsByMushroom);
		} else if (killerLocation.GetComponent<MineBlast>()) {
			if (killerLocation.GetComponent<MineBlast>().wasTriggeredByPlayer) {
				Statistics.Increment(IntStat.deathsByMine);
			} else {
				Statistics.Increment(IntStat.deathsByMineRadius);
			}
		}
	}
	
	public void Remove() {
		Destroy(gameObject);
	}
	
	public void DealDamage(Transform killerLocation)
	{
		// Any invincibility, powerup or recovery, ignores the hit entirely, statistics included.
		if (invincibilityType != InvincibilityType.None) {
			return;
		}
		Statistics.Increment(IntStat.hits);
		Zombie z = killerLocation.GetComponent<Zombie>();
		if (z != null) {
			Statistics.Increment(IntStat.hitsByZombie);
			if (z.kind == Zombie.Kind.Bear) {
				Statistics.Increment(IntStat.hitsByBear);
			} else if (z.kind == Zombie.Kind.Fox) {
				Statistics.Increment(IntStat.hitsByFox);
			} else if (z.kind == Zombie.Kind.Rabbit) {
				Statistics.Increment(IntStat.hitsByRabbit);
			} else if (z.kind == Zombie.Kind.Snail) {
				Statistics.Increment(IntStat.hitsBySnail);
			} else if (z.kind == Zombie.Kind.Wolf) {
				Statistics.Increment(IntStat.hitsByWolf);
			} 
		} else if (killerLocation.GetComponent<ZombieBlast>()) {
			Statistics.Increment(IntStat.hitsByZombie);
			Statistics.Increment(IntStat.hitsByMushroom);
		} else if (killerLocation.GetComponent<MineBlast>()) {
			// Every mine-blast hit counts as a radius hit, unlike Kill, which checks
			// wasTriggeredByPlayer.
			Statistics.Increment(IntStat.hitsByMineRadius);
		}
		// AdjustCount clamps health at 0, and at 0 the player dies: with 3 health the first two
		// hits start recovery and the third kills.
		Level.GetInventory().AdjustCount(Inventory.Item.Health, -1);
		if (Level.GetInventory().counts[Inventory.Item.Health] == 0) {
			Kill(killerLocation);
		} else {
			MakeInvincible(InvincibilityType.HitRecovery);
			audio.clip = damagedSound;
			audio.Play();
			Instantiate(damagedPrefab, transform.position, Quaternion.identity);
		}
	}

	/// <summary>
	/// Aiming only sets shotgunAimed; Update turns Idle into Windup from it, and turns it back once
	/// ClearAttackTarget clears the flag.
	/// </summary>
	override public void SetAttackTarget (Vector3 target) {
		base.SetAttackTarget(target);
		shotgunAimed = true;
	}
	
	public void ClearAttackTarget() {
		shotgunAimed = false;
	}

	/// <summary>
	/// The glow effect is made only for Powerup and only once, while a later call overwrites the
	/// type and end time and so restarts the timer.
	/// </summary>
	public void MakeInvincible(InvincibilityType type) {
		if (type == InvincibilityType.Powerup && invincibleEffect == null) {
			invincibleEffect = Instantiate(invincibilityEffectPrefab, transform.position, transform.rotation) as Invincible;
			invincibleEffect.transform.parent = transform;
		}
		invincibilityType = type;
		if (type == InvincibilityType.Powerup) {
			invincibleEndTime = Time.time + invincibilityTime;
		} else if (type == InvincibilityType.HitRecovery) {
			invincibleEndTime = Time.time + hitRecoveryTime;
		}
	}
	
	/// <summary>
	/// Restores the neutral tint at full alpha, undoing both the purple pulse and the recovery
	/// blink.
	/// </summary>
	public void MakeVincible() {
		if (invincibleEffect != null) {
			Destroy(invincibleEffect.gameObject);
		}
		model.GetComponent<MeshRenderer>().material.SetColor("_TintAndAlpha", new Color(.5f, .5f, .5f, 1));
		invincibilityType = InvincibilityType.None;
	}
	
	private void ShadeDoodads() {
		foreach (Vector3 dirFromPlayer in doodadsToShade) {
			Plot p = Level.Field().NearestPlot(transform.position + dirFromPlayer);
			if (p != null) {
				p.ShadeDoodad();
			}
		}
	}
}
