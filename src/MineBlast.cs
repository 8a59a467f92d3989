/*
 * Short-lived blast trigger that kills any zombie it touches and kills or damages the player,
 * depending on who set it off. It destroys itself on the sixth physics step. Blasts from lured
 * mines also feed the lure statistics, recording this blast's kill count as a maximum before it is
 * destroyed.
 */
using UnityEngine;

public class MineBlast : MonoBehaviour
{
	int ticks;
	int zombiesKilled;
	
	public bool wasFromLure;
	public bool wasTriggeredByPlayer;

	void FixedUpdate()
	{
		ticks ++;
		if(ticks > 5)
		{
			if(wasFromLure)
				Statistics.Max(IntStat.mostZombiesKilledWithOneLure, zombiesKilled);
			Destroy(gameObject);
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		Zombie zom = other.GetComponent<Zombie>();
		if(zom != null)
		{
			Statistics.Increment(IntStat.zombiesKilledByMines);
			if(wasFromLure)
				Statistics.Increment(IntStat.zombiesKilledWithLure);
			zombiesKilled ++;
			zom.Kill(transform);
		}
		Player player = other.GetComponent<Player>();
		if(player != null)
		{
			if(wasTriggeredByPlayer)
				player.Kill(transform);
			else
				player.DealDamage(transform);
		}
	}
}
