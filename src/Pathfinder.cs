/*
 * Finds a route between the plots nearest two world positions with an A* search over an
 * eight-neighbour grid, then keeps it as a stack that callers drain one plot at a time. The
 * constructor does all the searching; Next, Length, EndPlot and Vis only read the stored result.
 * Step costs come from the given GroundRules through each plot's TravelCost and Traversible, plus
 * a diagonal surcharge and random jitter, while H steers the search.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pathfinder
{
    /// <summary>
    /// The top is the first plot to step onto; Next pops toward the end plot.
    /// </summary>
    private Stack<Plot> path;
    private GroundRules rules;
    private Plot targetPlot;

    /// <summary>
    /// Search record for one grid position; following bestPrev from any node leads back to the
    /// start node, which has none.
    /// </summary>
    private class Node
    {
        public float x, y;
        public float hCost;     // Heuristic
        public float bestCost; // Movement cost
        public Node bestPrev;

        public float TotalCost()
        {
            return bestCost + hCost;
        }
    }

    private class NodeSort : IComparer<Node>
    {
        public int Compare(Node a, Node b)
        {
            if (a.TotalCost() < b.TotalCost()) return 1;
            if (a.TotalCost() > b.TotalCost()) return -1;
            return 0;
        }
    }

    public Pathfinder(FieldCreator field, GroundRules rules, Vector3 startPos, Vector3 endPos)
        : this(field, rules, startPos, endPos, 10000)
    {
    }

    /// <summary>
    /// maxDepth caps how many plots may be closed; once reached, the search returns its current
    /// best node, so the stored path may stop short of endPos.
    /// </summary>
    public Pathfinder(FieldCreator field, GroundRules rules, Vector3 startPos, Vector3 endPos, int maxDepth)
    {
        Plot startPlot = field.NearestPlot(startPos);
        Plot endPlot = field.NearestPlot(endPos);

        this.rules = rules;

        path = new Stack<Plot>();
        if (endPlot == null)
        {
            Debug.LogWarning("Could not find a path to a nonexistant node.");
            return;
        }

        // Walks bestPrev from the returned node back to the start and pushes each plot, so the
        // first step after the start ends up on top. Untraversable plots are left out, so
        // neighbouring stack entries need not be adjacent.
        for (Node node = FindPath(field, startPlot, endPlot, maxDepth); node != null; node = node.bestPrev)
        {
            Plot plot = field.GetPlot(node.x, node.y);
            
            // Ignore the start, unless it's the only plot.
            if (plot != startPlot || plot == endPlot)
            {
                // Add unless it's untraversable.
                if (plot.Traversible(rules))
                {
                    this.path.Push(plot);
                }
            }
        }

        // Reached when the search found nothing or every plot on the route besides the start was
        // untraversable.
        if (this.path.Count == 0)
        {
            Debug.Log("Zero length path!!");
        }

        targetPlot = endPlot;
    }

    /// <summary>
    /// Returns null once the stack is empty, marking the end of the route.
    /// </summary>
    public Plot Next()
    {
        if (path.Count > 0)
        {
            return path.Pop();
        }
        return null;
    }

    public Plot EndPlot()
    {
        return targetPlot;
    }

    public int Length()
    {
        return path.Count;
    }

    /// <summary>
    /// Draws a yellow diamond on each plot still in the stack and a cyan square around the target,
    /// using plot X as world x and Y as world z.
    /// </summary>
    public void Vis()
    {
        foreach (Plot p in path)
        {
            Debug.DrawLine(new Vector3(p.X - 0.15f, 0, p.Y), new Vector3(p.X, 0, p.Y-0.15f), Color.yellow);
            Debug.DrawLine(new Vector3(p.X - 0.15f, 0, p.Y), new Vector3(p.X, 0, p.Y +0.15f), Color.yellow);
            Debug.DrawLine(new Vector3(p.X + 0.15f, 0, p.Y), new Vector3(p.X, 0, p.Y-0.15f), Color.yellow);
            Debug.DrawLine(new Vector3(p.X + 0.15f, 0, p.Y), new Vector3(p.X, 0, p.Y +0.15f), Color.yellow);
        }
        Debug.DrawLine(targetPlot.transform.position - new Vector3(-0.25f, 0, -0.25f), 
            targetPlot.transform.position - new Vector3(0.25f, 0, -0.25f), Color.cyan);
        Debug.DrawLine(targetPlot.transform.position - new Vector3(0.25f, 0, -0.25f), 
            targetPlot.transform.position - new Vector3(0.25f, 0, 0.25f), Color.cyan);
        Debug.DrawLine(targetPlot.transform.position - new Vector3(0.25f, 0, 0.25f), 
            targetPlot.transform.position - new Vector3(-0.25f, 0, 0.25f), Color.cyan);
        Debug.DrawLine(targetPlot.transform.position - new Vector3(-0.25f, 0, 0.25f), 
            targetPlot.transform.position - new Vector3(-0.25f, 0, -0.25f), Color.cyan);
    }

    private Node FindPath(FieldCreator field, Plot startPlot, Plot endPlot, int maxDepth)
    {
        // Both sets are keyed by plot, so each position has at most one node at a time.
        Dictionary<Plot, Pathfinder.Node> open = new Dictionary<Plot, Pathfinder.Node>();
        Dictionary<Plot, Pathfinder.Node> closed = new Dictionary<Plot, Pathfinder.Node>();

        // Initialize open.
        Pathfinder.Node initialNode = new Pathfinder.Node();
        initialNode.x = startPlot.X;
        initialNode.y = startPlot.Y;
        initialNode.bestCost = 0.0f;
        initialNode.hCost = H(initialNode, endPlot.X, endPlot.Y);
        initialNode.bestPrev = null;
        open.Add(startPlot, initialNode);

        Vector2[] dirs = {new Vector2(-1, -1), new Vector2(0, -1), new Vector2(1, -1),
                          new Vector2(-1, 0), new Vector2(1, 0),
                          new Vector2(-1, 1), new Vector2(0, 1), new Vector2(1, 1)
                         };
        while (open.Count > 0)
        {
            // Find open set node with best estimated cost.
            Node current = null;
            Plot currentPlot = null;
            // Linear scan for the lowest total cost; on a tie the node seen first stays chosen.
            foreach (KeyValuePair<Plot,Node> pair in open)
            {
                if (current == null)
                {
                    current = pair.Value;
                    currentPlot = pair.Key;
                }

                if (current.TotalCost() > pair.Value.TotalCost())
                {
                    current = pair.Value;
                    currentPlot = pair.Key;
                }
            }

            // The goal is checked when selected, not when first reached as a neighbour, so a
            // cheaper route found meanwhile can still replace its bestPrev.
            if (currentPlot == endPlot || closed.Count >= maxDepth)
                return current;        // Expand and return.

            // Add to closed set.
            open.Remove(currentPlot);
            closed.Add(currentPlot, current);

            // Update each neighbor's cost.
            foreach (Vector2 dir in dirs)
            {
                float nx = current.x + dir.x;
                float ny = current.y + dir.y;

                // Get the neighboring plot and make sure it's valid.
                Plot plot = field.GetPlot(nx, ny);

                if (plot == null)
                    continue;       // Ignore walls.
                if (closed.ContainsKey(plot))
                    continue;       // Already accounted for.

                // Diagonal steps add 0.4 over straight ones; with travel cost t and jitter r, a
                // diagonal step from a node at cost 2 scores 2.4 + t + r.
                float movementCost = (dir.x == 0 || dir.y == 0) ? 0.0f : 0.4f;
                movementCost += plot.TravelCost(rules);
                // The jitter is drawn anew on each evaluation, so equal-cost routes can differ
                // between searches.
                movementCost += Random.Range(0.0f, rules.maxRandomCost);
                movementCost += current.bestCost;

                // Blocked plots still enter the search at a large penalty, so a route through them
                // wins only when nothing cheaper reaches the goal; the constructor then drops
                // them.
                if (!plot.Traversible(rules))
                {
                    // Add a large penalty.
                    movementCost += 10000;
                }

                if (!open.ContainsKey(plot))
                {
                    // Add a record for this node.
                    Node newNode = new Node();
                    newNode.x = nx;
                    newNode.y = ny;
                    newNode.hCost = H(newNode, endPlot.X, endPlot.Y);
                    newNode.bestCost = movementCost;
                    newNode.bestPrev = current;
                    open.Add(plot, newNode);
                }
                else if (movementCost < open[plot].bestCost)
                {
                    // Update the record if this is a better path.
                    open[plot].bestCost = movementCost;
                    open[plot].bestPrev = current;
                }
            }
        }
        Debug.LogWarning("Could not find a path to mouse cursor.");
        return null;
    }

    /// <summary>
    /// Returns the smaller axis gap times 1.4 plus the leftover straight distance; for gaps of 3
    /// and 1 that is 1 × 1.4 + 2 = 3.4.
    /// </summary>
    private float H(Node n, float tx, float ty)
    {
        // Straight minus diagonal distance estimate
        float a = Mathf.Abs(tx - n.x);
        float b = Mathf.Abs(ty - n.y);
        float diag = Mathf.Abs(a - b);

        if (a < b)
            return a * 1.4f + diag;
        else
            return b * 1.4f + diag;
    }
}
