using UnityEngine;

/// <summary>
/// Moves a character along Pathfinder results one plot at a time; subclasses decide when to pick a
/// new target.
/// </summary>
public abstract class PathingCharacterController : CharacterControllerBase
{
	public float speed = 5.0f;			// Speed of the unit, in units per second.
	protected int maxSearchDepth = 1000;

    protected Vector3 currentTargetPos;
    Pathfinder pathfinder;

    Plot currentPlot;
    Plot nextPlot;

    // Use this for initialization
    public override void Start()
    {
        base.Start();

        // Start order matters: Level.Field must already exist when this runs, or currentPlot stays
        // null.
        currentPlot = Level.Field().NearestPlot(transform.position);
    }

    // Update method.
    //
    // Update is called once per frame.  It checks for the following:
    //  - Whether the character has reached a destination.
    //      - On reaching the destination, or if no path exists, calls the
    //          parent method to acquire a new target.  Otherwise, extends
    //          its path.
    public virtual void Update()
    {
        if (NewTargetCondition())
        {
            GetNewTarget();
        }

        UpdateController();

        if (pathfinder != null)
        {
            if (pathfinder.EndPlot() != null)
            {
                Plot p = currentPlot;
                if (p != null)
                {
                    Debug.DrawLine(new Vector3(p.X - 0.25f, 0, p.Y), new Vector3(p.X, 0, p.Y - 0.25f), Color.green);
                    Debug.DrawLine(new Vector3(p.X - 0.25f, 0, p.Y), new Vector3(p.X, 0, p.Y + 0.25f), Color.green);
                    Debug.DrawLine(new Vector3(p.X + 0.25f, 0, p.Y), new Vector3(p.X, 0, p.Y - 0.25f), Color.green);
                    Debug.DrawLine(new Vector3(p.X + 0.25f, 0, p.Y), new Vector3(p.X, 0, p.Y + 0.25f), Color.green);
                }
                p = nextPlot;
                if (p != null)
                {
                    Debug.DrawLine(new Vector3(p.X - 0.2f, 0, p.Y), new Vector3(p.X, 0, p.Y - 0.2f), Color.magenta);
                    Debug.DrawLine(new Vector3(p.X - 0.2f, 0, p.Y), new Vector3(p.X, 0, p.Y + 0.2f), Color.magenta);
                    Debug.DrawLine(new Vector3(p.X + 0.2f, 0, p.Y), new Vector3(p.X, 0, p.Y - 0.2f), Color.magenta);
                    Debug.DrawLine(new Vector3(p.X + 0.2f, 0, p.Y), new Vector3(p.X, 0, p.Y + 0.2f), Color.magenta);
                }
                Debug.DrawLine(new Vector3(currentTargetPos.x - 0.1f, 0.0f, currentTargetPos.z - 0.1f),
                            new Vector3(currentTargetPos.x + 0.1f, 0.0f, currentTargetPos.z + 0.1f), Color.magenta);
                Debug.DrawLine(new Vector3(currentTargetPos.x + 0.1f, 0.0f, currentTargetPos.z - 0.1f),
                            new Vector3(currentTargetPos.x - 0.1f, 0.0f, currentTargetPos.z + 0.1f), Color.magenta);
                pathfinder.Vis();
            }
        }
    }

    abstract protected bool NewTargetCondition();

	// SetPathTarget method.  
    //
    //  Calls the pathfinder to set a destination target that A* will try to go to.
    //  Always prompts a new search.
    protected void SetPathTarget(Vector3 target)
    {
        SetPathTarget(target, false);
    }

    /// <summary>
    /// forceRecalc is not read; every call runs a fresh search from the centre of the current plot.
    /// </summary>
    protected void SetPathTarget(Vector3 target, bool forceRecalc)
    {
        GroundRules rules = GetComponent<GroundRules>();
        pathfinder = new Pathfinder(Level.Field(), rules, currentPlot.transform.position, target, maxSearchDepth);
        pathing = true;

        // The first step may head back to the centre of the current plot when the character is not
        // standing on it.
        GetNextTarget(true);
    }

    void UpdateController()
    {
        // Don't move unless the character is in its normal state.
        if (character.characterState != Character.CharacterState.Traveling)
        {
            return;
        }

        // Plot state can change while moving, such as a new obstacle or mine; on a block the
        // search reruns toward the same end plot.
        if (nextPlot != null && !nextPlot.Traversible(GetComponent<GroundRules>()))
        {
            Debug.Log("Next plot blocked! Recaclulating.");
            SetPathTarget(pathfinder.EndPlot().transform.position, true);
        }

        if (pathing)
        {
            // Vector from the character to the next spot.
            Vector3 dirVector = (currentTargetPos - transform.position);
            float dist = dirVector.magnitude;

            // Vector to move toward next spot.
            Vector3 travelVector = dirVector.normalized * speed * Time.deltaTime;

            // Reaching target location: Get the next one in the path.
            if (dist < 0.01f)
            {
                // Get our next goal; tell us if we're at the end of the list
                GetNextTarget(false);
                // Only Player characters trigger plot stepping, and this runs each time a waypoint
                // is reached.
                Player p = GetComponent<Player>();
                if (p != null)
                {
                    Level.Field().StepOnPlot(currentPlot, p, true);
                }
            }
            // Don't overshoot.
            else if (travelVector.magnitude < dist)
            {
                transform.Translate(travelVector, Space.World);
            }
            else
            {
                // The final step moves exactly onto the target so the 0.01 arrival check passes on
                // the next frame.
                transform.Translate(dirVector, Space.World);
            }
        }
    }

    void GetNextTarget(bool first)
    {
        if (!first)
        {
            if (nextPlot != null)
            {
                currentPlot = nextPlot;
            }
        }

        // Test whether we're already on the plot or not.
        Plot plot = Level.Field().NearestPlot(transform.position);
        // If the character has drifted onto a different plot, it first returns to the plot it was
        // meant to be on, and only then continues.
        if (currentPlot != plot)
        {
            nextPlot = currentPlot;
            currentPlot = plot;
        }
        else
        {
            // Select our next plot in the path.
            nextPlot = pathfinder.Next();
        }

        if (nextPlot != null)
        {
            // There are more plots!  Set that as the target, and move 55% of the way there.
            Vector3 dvec = nextPlot.transform.position - currentPlot.transform.position;
            // A target 55% of the way sits just past the border, so NearestPlot already reports
            // the next plot on arrival. Example: plots 1 unit apart put the target 0.55 along.
            currentTargetPos = currentPlot.transform.position + dvec * 0.55f;
        }
        else
        {
            // We're at the end of the path; if our current target isn't in our current plot, set it to be.
            // If we are in the final plot, we may as well be done; stop pathing.
            if ((currentTargetPos - currentPlot.transform.position).magnitude > 0.01f)
            {
                currentTargetPos = currentPlot.transform.position;
                return;
            }
            else
            {
                // Arrival at the centre of the last plot ends pathing; until then one more move to
                // the centre is queued.
                pathing = false;
                return;
            }
        }
    }
}
