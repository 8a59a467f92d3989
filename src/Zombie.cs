/*
 * Drives a zombie's life cycle as a timed state machine over Spawning, Traveling, Idle, Windup and
 * Attack, advanced each Update against Time.time deadlines. While traveling it records itself in
 * the nearest plot's zombies list. It leaves those lists and Level.AllZombies both when killed,
 * which grants sparkles, combo and statistics, and when silently removed for straying too far. A
 * separate controller moves it and calls AttackOrIdle on arrival, while OnTriggerStay starts
 * windups and deals attack damage on contact with the player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Zombie : Character
{
	public enum Kind
	{
		Rabbit,
		Wolf,
		Fox,
		Bear,
		Mushroom,
		Snail
	}

	public Kind kind;

	public float attackDelay = 1f; // Amount of time between firing and hitting
	public float attackDuration = 1f; // Amount of time between firing and returning to Idle
	public float spawnDuration = 1f;

	public float averageIdleDelay = 10;
	public float averageIdleDuration = 0.6f;

	[NonSerialized]
	public float zombieScore;

	public float difficultyMultiplier = 1f;

	public bool dangerous = true;

	Plot lastPlot;
	Plot currentPlot;

	float windupFinishTime;

	float spawnStartTime;

	float currentIdleDelay;
	float idleStartTime;
	float currentIdleDuration;

	public AudioClip calloutSound;
	public AudioClip windupSound;
	public AudioClip attackSound;
	public AudioClip idleSound;

	public override void Start()
	{
		base.Start();
		Level.AllZombies().Add(this);

		characterState = CharacterState.Spawning;

		spawnStartTime = Time.time;

		ResetIdle();

		gameObject.layer = 9;
	}

	// Update is called once per frame
	public override void Update()
	{
		base.Update();

		float distanceToPlayerSq;
		if (Level.Player() != null)
		{
			distanceToPlayerSq = (transform.position - Level.Player().transform.position).sqrMagnitude;
		}
		else
		{
			// A value under 400 keeps a zombie from being removed when there is no player.
			distanceToPlayerSq = 5.9f;
		}

		// 400 is 20 squared, so zombies farther than 20 units from the player are destroyed
		// without kill rewards.
		if (distanceToPlayerSq > 400f)
		{
			Remove();
			return;
		}

		CalculateZombieScore(distanceToPlayerSq);

		if (characterState == CharacterState.Spawning)
		{
			// Example: spawnDuration 1 and 0.25 s elapsed gives t = 0.25, a quarter through the
			// spawn animation.
			float t = (Time.time - spawnStartTime) / spawnDuration;
			if (t <= 1.0f)
			{
				AnimatedSpriteSheet ass = model.GetComponent<AnimatedSpriteSheet>();
				ass.SetPercentile(t);
			}
			else
			{
				characterState = CharacterState.Traveling;
			}
		}
		else if (characterState == CharacterState.Traveling)
		{
			if (Level.TastiestTarget() == null)
			{
				StartIdle();
				return;
			}

			if (Level.Field() != null)
			{
				if (currentPlot != null)
				{
					lastPlot = currentPlot;
				}

				currentPlot = Level.Field().StepOnNearestPlot(this);

				// The zombie moves from the previous plot's list to the new one only when the
				// nearest plot changes.
				if (lastPlot != currentPlot)
				{
					if (lastPlot != null)
					{
						lastPlot.zombies.Remove(this);
					}

					if (currentPlot != null)
					{
						currentPlot.zombies.Add(this);
					}
				}
			}

			// Traveling is broken up by pauses: after the random delay chosen in ResetIdle, the
			// zombie idles briefly.
			if (idleStartTime + currentIdleDelay < Time.time)
			{
				StartIdle();
			}
		}
		else if (characterState == CharacterState.Windup && Time.time > windupFinishTime)
		{
			StartAttack();
		}
		else if (characterState == CharacterState.Attack && Time.time > windupFinishTime) // We don't need to repurpose this variable
		{
			StartIdle();
		}
		else if (characterState == CharacterState.Idle)
		{
			if (idleStartTime + currentIdleDuration < Time.time)
			{
				characterState = CharacterState.Traveling;
				ResetIdle();

				if (calloutSound != null && Level.TastiestTarget() != null)
				{
					audio.PlayOneShot(calloutSound);
				}
			}
		}
	}

	public void ResetIdle()
	{
		idleStartTime = Time.time;
		// With averageIdleDelay 10 the delay falls between 5 and 15 seconds.
		currentIdleDelay = UnityEngine.Random.Range(averageIdleDelay * 0.5f, averageIdleDelay * 1.5f);
	}

	public void StartIdle()
	{
		characterState = CharacterState.Idle;
		idleStartTime = Time.time;
		// With averageIdleDuration 0.6 the pause lasts 0.3 to 0.9 seconds.
		currentIdleDuration = UnityEngine.Random.Range(averageIdleDuration * 0.5f, averageIdleDuration * 1.5f);

		if (idleSound != null && Level.TastiestTarget() != null)
		{
			audio.PlayOneShot(idleSound);
		}
	}

	public virtual void StartAttack()
	{
		if (Level.Player() != null)
		{
			SetAttackTarget(Level.Player().transform);
		}

		characterState = CharacterState.Attack;
		windupFinishTime = Time.time + attackDuration;

		if (attackSound != null)
		{
			audio.PlayOneShot(attackSound);
		}
	}

	public void StartWindup()
	{
		SetAttackTarget(Level.Player().transform);
		windupFinishTime = Time.time + attackDelay;
		characterState = CharacterState.Windup;

		if (windupSound != null)
		{
			audio.PlayOneShot(windupSound);
		}
	}

	public void AttackOrIdle()
	{
		if (Level.Player() == null)
		{
			StartIdle();
			return; // this could probably be an exception...
		}

		Vector3 playerOffset = transform.position - Level.Player().transform.position;

		float distance = playerOffset.magnitude;
		// Within 0.75 units the zombie winds up to attack; otherwise it pauses.
		if (distance < 0.75f)
		{
			StartWindup();
		}
		else
		{
			StartIdle();
		}
	}

	public override void Kill(Transform killerLocation)
	{
		Level.AllZombies().Remove(this);

		if (lastPlot != null)
		{
			lastPlot.zombies.Remove(this);
		}
		if (currentPlot != null)
		{
			currentPlot.zombies.Remove(this);
		}

		// The sparkle count truncates: difficultyMultiplier 1.5 gives 15.
		Level.Field().NearestPlot(transform.position).SpawnSparkles((int)(10f * difficultyMultiplier));

		Level.GetComboSystem().ZombieKill(transform.position); // How about this position, rock n metal dude?
		Level.Director().ZombieKilled();

		Statistics.Increment(IntStat.zombiesKilled);

		base.Kill(killerLocation);
	}

	/// <summary>
	/// Unlike Kill, this gives no sparkles, combo or statistics and destroys the object directly.
	/// </summary>
	public void Remove()
	{
		Level.AllZombies().Remove(this);

		if (lastPlot != null)
		{
			lastPlot.zombies.Remove(this);
		}
		if (currentPlot != null)
		{
			currentPlot.zombies.Remove(this);
		}

		Destroy(gameObject);
	}

	void OnTriggerStay(Collider other)
	{
		Player player = other.GetComponent<Player>();
		if (player != null && dangerous)
		{
			// While attacking, the zombie deals damage on every physics step its trigger overlaps
			// the player; a traveling zombie only starts its windup.
			if (characterState == CharacterState.Attack)
			{
				player.DealDamage(transform);
			}
			else if (characterState == CharacterState.Traveling)
			{
				StartWindup();
			}
		}
	}

	void CalculateZombieScore(float distanceToPlayerSq)
	{
		if (Level.Player() == null)
		{
			zombieScore = 0;
			return; // maybe present on the menu
		}

		float middleOutBox = 10f * 10f;

		// Example: multiplier 2 at 12 units (144 > 100) scores 1, and within 10 units it scores 2.
		zombieScore = difficultyMultiplier;
		if (distanceToPlayerSq > middleOutBox)
		{
			zombieScore *= 0.5f;
		}
	}
}
