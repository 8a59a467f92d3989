using UnityEngine;

/// <summary>
/// Character state drives movement; GetComponent in Start yields null if no Character is attached,
/// and subclasses then fail when reading its state.
/// </summary>
[RequireComponent(typeof(GroundRules))]
public abstract class CharacterControllerBase : MonoBehaviour
{
    protected bool pathing = false;
    protected Character character;

    // Called by character AI state machines to signal recalculation of destination.
	public abstract void GetNewTarget();

    // Use this for initialization
    public virtual void Start ()
    {
        character = GetComponent<Character>();
    }

    /// <summary>
    /// True while a path is being followed; subclasses clear it on reaching the final plot.
    /// </summary>
    public bool IsPathing()
    {
        return pathing;
    }
}
