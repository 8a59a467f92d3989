/*
 * Holds a character's terrain cost settings and, on Awake, copies them into a lookup keyed by
 * ground kind, with pass-through ground costing zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class GroundRules : MonoBehaviour
{
	public float flagCost;
	public float powerupCost;
	public float obstacleCost = -1.0f;
    public float unexploredCost;
	public float mineCost;
	public float nearbyMinesMultiplier;
	public float revealedMineCost;
    public float maxRandomCost;

    public float zombieBaseCost = 2.0f;
	public float zombieMultiplier = 1.0f;

    public enum Kind
    {
        Mine,
        RevealedMine,
        Obstacle,
        Flag,
        PassThrough
    };
    public Dictionary<Kind, float> costs;

    public void Awake()
    {
        // Rebuilt from the field values at the moment Awake runs; changing a cost field afterward
        // leaves this table as it was.
        costs = new Dictionary<Kind, float>();
        costs.Add(Kind.Mine, mineCost);
        costs.Add(Kind.RevealedMine, revealedMineCost);
        costs.Add(Kind.Obstacle, obstacleCost);
        costs.Add(Kind.Flag, flagCost);
        costs.Add(Kind.PassThrough, 0);
    }

}
