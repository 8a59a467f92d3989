/*
 * Base for game characters. Start faces the character SW, records its position and plays any spawn
 * sound. Each Update then picks one of four facings from the movement since the last frame while
 * Traveling, or from the stored attack target during Windup or Attack. Kill leaves a blood
 * splatter and giblets, plays the death sound and destroys the object.
 */
using System;
using UnityEngine;

public abstract class Character : ModelBehavior {
		
	[NonSerialized]
	public Direction facing;
	public AudioClip spawnSound;
	public AudioClip deathSound;
	[NonSerialized]
	public CharacterState characterState;
	public TileSprite bloodSplatterPrefab;
	public GameObject gibletsPrefab;
	private Vector3 attackTarget;
	
	protected Vector3 lastPosition;
	protected CharacterControllerBase controller;
	
	public virtual void Kill(Transform killerLocation) {
		TileSprite bsp = (TileSprite) Instantiate(bloodSplatterPrefab);
		// The splatter is placed on the side away from the killer, and a zero offset is replaced
		// by random ones until one is nonzero, because Normalize cannot give it a direction.
		Vector3 offset = transform.position - killerLocation.position;
		while(offset.sqrMagnitude == 0) {
			offset = UnityEngine.Random.insideUnitSphere;
		}
		offset.Normalize();
		// The splatter moves a quarter of its yScale from the character, turns toward that offset
		// around y, and sits 0.02 above the character's height.
		offset *= bsp.yScale * .25f;
		float rotation = Mathf.Atan2(offset.x, offset.z) * Mathf.Rad2Deg;
		bsp.transform.rotation = Quaternion.Euler(0, rotation, 0);
		bsp.transform.position = new Vector3(offset.x, 0.02f, offset.z) + transform.position;
		Instantiate(gibletsPrefab, transform.position, Quaternion.identity);
		if(deathSound != null) {
			AudioSource.PlayClipAtPoint(deathSound, transform.position);
		}
		Destroy(gameObject);
	}
	
	public override void Start() {
		base.Start();
		facing = Direction.SW;
		lastPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		controller = GetComponent<CharacterControllerBase>();
		if(spawnSound != null) {
			audio.clip = spawnSound;
			audio.Play();
		}
	}
	
	public virtual void Update() {
		if(characterState == CharacterState.Traveling) {
			Vector3 move = transform.position - lastPosition;
			if(move.sqrMagnitude > 0) {
				// Movement mostly along z gives NE or SW; otherwise x gives NW or SE. An exact
				// diagonal such as (1,0,1) has a ratio of 1 > .999 and counts as z, so it faces
				// NE, while (1,0,0.5) faces SE.
				if(move.x == 0 || Mathf.Abs(move.z / move.x) > .999f) {
					if(move.z > 0) {
						facing = Direction.NE;
					} else {
						facing = Direction.SW;
					}
				} else {
					if(move.x < 0) {
						facing = Direction.NW;
					} else {
						facing = Direction.SE;
					}
				}
				Debug.DrawLine(transform.position, transform.position + move.normalized * .6f, new Color(0, 1, 0, 1));
			}
		}
		// Other states keep whatever facing was set before.
		if(characterState == CharacterState.Windup || characterState == CharacterState.Attack) {
			Vector3 move = attackTarget - transform.position;
			if(move.sqrMagnitude > 0) {
				if(move.x == 0 || Mathf.Abs(move.z / move.x) > .999f) {
					if(move.z > 0) {
						facing = Direction.NE;
					} else {
						facing = Direction.SW;
					}
				} else {
					if(move.x < 0) {
						facing = Direction.NW;
					} else {
						facing = Direction.SE;
					}
				}
				Debug.DrawLine(transform.position, transform.position + move.normalized * .6f, new Color(1, 0, 0, 1));
			}
		}
		if(facing == Direction.NE) {
			Debug.DrawLine(transform.position, transform.position + new Vector3(0,0,.5f), new Color(0, 0, 1, 1));
		} else if(facing == Direction.NW) {
			Debug.DrawLine(transform.position, transform.position + new Vector3(-.5f,0,0), new Color(0, 0, 1, 1));
		} else if(facing == Direction.SE) {
			Debug.DrawLine(transform.position, transform.position + new Vector3(.5f,0,0), new Color(0, 0, 1, 1));
		} else if(facing == Direction.SW) {
			Debug.DrawLine(transform.position, transform.position + new Vector3(0,0,-.5f), new Color(0, 0, 1, 1));
		}
		// Updated in every state, so the next Traveling delta covers only one frame.
		lastPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
	}
	
	/// <summary>
	/// Copies the target's position at call time; the target is not followed afterwards.
	/// </summary>
	public void SetAttackTarget(Transform target) {
		SetAttackTarget(target.position);
	}
	
	public virtual void SetAttackTarget(Vector3 target) {
		attackTarget = target;
	}
	
	public enum CharacterState {
		Traveling, Windup, Attack, Spawning, Idle, TakeDamage
	}
	
	public enum Direction {
		NW, NE, SW, SE
	}
}
