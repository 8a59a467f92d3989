/*
 * Builds the playing field out of Plot copies and seeds it with doodads, components, zombies and
 * mines. GenRect and GenStrip create the plots, register each one in the shared quadtree whose
 * root is FieldGraphNode.Root(), and GenStrip returns its plots for the placement helpers.
 * MinePlots places mines at a spacing set by the density and keeps a mine only if the nested
 * PlotScanner can still deduce a route from the start plot to the end plot. Every random choice
 * uses UnityEngine.Random, so results follow its global seed.
 */
using UnityEngine;
using System.Collections.Generic;

public class FieldGenerator {
    /// <summary>
    /// Fills the rect with one plot per unit cell, from the min edges inclusive to the max edges
    /// exclusive, so Rect(0,0,3,2) gives 6 plots; a cell that already holds a plot keeps it,
    /// because the three-argument AddNode defaults to onlyIfEmpty.
    /// </summary>
    public static void GenRect(Rect area, Plot plotRef) {
        for(float i = area.yMin;i<area.yMax;i+=1f)
            for(float j = area.xMin;j<area.xMax;j+=1f) {
                Plot p = Plot.Instantiate(plotRef) as Plot;
                FieldGraphNode.Root().AddNode(j, i, p);
            }
    }

    /// <summary>
    /// Lays one row of plots from startX-2 to endX+2 inclusive. For example, startX=0 and endX=5
    /// gives x = -2..7, which is 10 plots: -2..0 and 5..7 are blocked, 1..4 stay open, tall doodads
    /// may go on -2..0 and 6..7, tiny ones on 1..4, and x=5 is blocked but gets no doodad.
    /// </summary>
    public static List<Plot> GenStrip(float startX, float endX, float y, Plot plotRef) {
        List<Plot> stripPlots = new List<Plot>();
        for(float x = startX-2;x<=endX+2;x+=1f) {
            Plot p = Plot.Instantiate(plotRef) as Plot;
            FieldGraphNode.Root().AddNode(x, y, p);
            stripPlots.Add(p);
            // The blocked test uses x >= endX, but the tall-doodad test below uses x >= endX+1, so
            // the cell at endX falls into neither doodad branch.
            if(x <= startX || x >= endX) {
                p.Block();
            }
            if(x <= startX || x >= endX+1f) {
                float d = GameSettings.g.level.doodadDensity;

                // Each eligible plot gets a doodad independently with probability doodadDensity,
                // 0.2 by default.
                if(Random.value < d) {
                    p.AddDoodad(DoodadCollection.GetDoodadReference(Doodad.Height.Tall));
                }
            }
            else if(x > startX && x < endX) {
                float d = GameSettings.g.level.doodadDensity;

                if(Random.value < d) {
                    p.AddDoodad(DoodadCollection.GetDoodadReference(Doodad.Height.Tiny));
                }
            }
        }
        return stripPlots;
    }

    public static void GroundComponentPlots(List<Plot> plots, GroundComponent prefab) {
        RandomPlot(plots).SetGroundComponent(prefab, false);
    }

    public static void SurfaceComponentPlots(List<Plot> plots, SurfaceComponent prefab) {
        RandomPlot(plots).SetSurfaceComponent(prefab, false);
    }

    public static void ZombiePlots(List<Plot> plots, Zombie zomb) {
        zomb.transform.position = RandomPlot(plots).transform.position;
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so any index is valid, but an
    /// empty list makes index 0 throw; the three placement methods above need a non-empty list.
    /// </summary>
    private static Plot RandomPlot(List<Plot> plots) {
        return plots[Random.Range(0, plots.Count)];
    }

    /// <summary>
    /// Walks the shuffled plots with a countdown d that starts at 1/mineDensity and drops by 0.5 to
    /// 1.5 per plot, an average of 1. When it reaches zero the plot is tried as a mine, and each
    /// kept mine adds 1/mineDensity back. With density 0.25 that is about one mine in every 4
    /// plots. A blocked plot, a plot that already has a mine, or a rejected mine leaves d at or
    /// below zero, so the next plot is tried at once.
    /// </summary>
    public static void MinePlots(List<Plot> plots, float mineDensity, Plot startPlot, Plot endPlot) {
        // ShufflePlots removes every element from the list it is given, so the caller's list is
        // empty when this returns; only the local copy holds the plots.
        plots = ShufflePlots(plots);

        // With density 0 the countdown starts at 10000 and falls by at most 1.5 per plot, so no
        // mine can be placed among fewer than 6,667 plots.
        float maxDist = mineDensity == 0 ? 10000 : 1f/mineDensity;
        float d = maxDist;

        int minesGenned = 0;
        int minesConsidered = 0;

        foreach(Plot p in plots) {
            d -= Random.Range(.5f, 1.5f);

            if(d<=0) {
                minesConsidered ++;
                if(p.isBlocked) {
                    continue;
                }

                if(p.GetGroundComponent<Mine>() != null) {
                    continue;
                }
                p.SetGroundComponent(p.minePrefab, false);
                // Mine counts of the neighbouring plots must be refreshed before the scan, because
                // Scan reads p.nearbyMines.
                foreach(Plot plt in Level.Field().GetNearbyNodes(p.X, p.Y)) {
                    plt.UpdateNearbyMines();
                }

                // Checks, by mine counts alone, whether the end plot can be reached from the start
                // plot with this mine in place. The scanner map starts holding only the start
                // plot, marked safe.
                Dictionary<Plot, PlotScanner> scanners = new Dictionary<Plot, PlotScanner>();

                PlotScanner scannerStart = new PlotScanner(startPlot);
                scannerStart.state = PlotScanner.State.Explored;
                scanners.Add(startPlot, scannerStart);

                PlotScanner currentPlot = scannerStart;
                bool unreachable = false;

                // Best-first walk: scan the current plot, then move to whichever dirty (not yet
                // scanned) scanner lies closest to endPlot by squared distance.
                while(currentPlot.p != endPlot) {
                    currentPlot.Scan(scanners);

                    //now move to the next plot
                    float closestDist = 100000000;
                    PlotScanner nextPlot = null;

                    foreach(KeyValuePair<Plot, PlotScanner> pair in scanners) {
                        if(!pair.Value.dirty) {
                            continue;
                        }

                        Vector2 diff = new Vector2(endPlot.X, endPlot.Y) - new Vector2(pair.Value.p.X, pair.Value.p.Y);
                        if(diff.sqrMagnitude < closestDist) {
                            closestDist = diff.sqrMagnitude;
                            nextPlot = pair.Value;
                        }
                    }

                    // No dirty scanner is left, so the deduction cannot go on and endPlot was
                    // never reached.
                    if(nextPlot == null) {
                        unreachable = true;
                        break;
                    }

                    currentPlot = nextPlot;
                }

                if(unreachable) {
                    //this mine layout was not OK, need to remove this mine and try again
                    p.SetGroundComponent(null, false);
                    foreach(Plot plt in Level.Field().GetNearbyNodes(p.X, p.Y)) {
                        plt.UpdateNearbyMines();
                    }
                }
                else {
                    // Only a kept mine resets the countdown, which spaces the next mine about
                    // maxDist plots further on.
                    d += maxDist;
                    minesGenned ++;
                }

            }
        }

        Statistics.Add(IntStat.minesGenerated, minesGenned);
    }

    /// <summary>
    /// Picks a random remaining index on each pass and moves that element into the result, so every
    /// order is produced by repeated uniform draws.
    /// </summary>
    private static List<Plot> ShufflePlots(List<Plot> plots) {
        List<Plot> result = new List<Plot>();
        while(plots.Count > 0) {
            int i = Random.Range(0, plots.Count);

            result.Add(plots[i]);
            plots.RemoveAt(i);
        }

        return result;
    }

    /// <summary>
    /// Deduction state for one plot during the reachability check in MinePlots. Scan records which
    /// of the 8 neighbours are known safe or known mines, and adds new scanners to the shared map
    /// as they become certain.
    /// </summary>
    public class PlotScanner {
        /// <summary>
        /// Explored means known safe and Mine means known mine. MMine and MSafe mark a guessed
        /// neighbour inside one candidate configuration, Unexplored is a passable neighbour that is
        /// not decided yet, and Invalid is off the map or not passable.
        /// </summary>
        public enum State {
            Explored,
            Mine,
            MMine,
            MSafe,
            Unexplored,
            Invalid
        }

        /// <summary>
        /// dirty means the plot is waiting to be scanned, and MinePlots picks only dirty scanners;
        /// ambiguous stays true until a scan finds exactly one configuration.
        /// </summary>
        public bool ambiguous = true;
        public bool dirty = true;
        private Vector2[] nearbyOffsets;

        public List<State[]> possibleConfigurations;

        public Plot p;
        public State state;

        public PlotScanner(Plot p) {
            this.p = p;
            // Neighbour order is the row at Y-1 (indices 0 to 2), then the same row (3 and 4),
            // then Y+1 (5 to 7); every State[8] array in this class uses this indexing.
            nearbyOffsets = new Vector2[] {
                new Vector2(-1,-1),
                new Vector2(0,-1),
                new Vector2(1,-1),

                new Vector2(-1,0),
                new Vector2(1,0),

                new Vector2(-1,1),
                new Vector2(0,1),
                new Vector2(1,1)
            };

            possibleConfigurations = new List<State[]>();
        }

        /// <summary>
        /// Builds the current view of the 8 neighbours, lists every way the unknown ones could hold
        /// mines that matches this plot's nearbyMines, and acts only if exactly one way exists.
        /// </summary>
        public void Scan(Dictionary<Plot, PlotScanner> scanners) {
            Plot[] nearbyPlots = new Plot[8];
            Dictionary<Plot, int> plotLookup = new Dictionary<Plot, int>();

            for(int i = 0;i<8;i++) {
                float x = p.X + nearbyOffsets[i].x;
                float y = p.Y + nearbyOffsets[i].y;
                Plot nearbyPlot = Level.Field().GetPlot(x, y);
                nearbyPlots[i] = nearbyPlot;

                if(nearbyPlot != null) {
                    plotLookup.Add(nearbyPlot, i);
                }
            }

            State[] currentConfiguration = new State[8];

            // A neighbour already in the map keeps its decided state, so only neighbours seen for
            // the first time can be guessed.
            for(int i = 0;i<8;i++) {
                if(nearbyPlots[i] == null) {
                    currentConfiguration[i] = PlotScanner.State.Invalid; //invalid, map edge
                }
                else if(scanners.ContainsKey(nearbyPlots[i])) {
                    currentConfiguration[i] = scanners[nearbyPlots[i]].state;
                }
                else if(nearbyPlots[i].Traversible(Level.Player().GetComponent<GroundRules>())) {
                    currentConfiguration[i] = PlotScanner.State.Unexplored;
                }
                else {
                    currentConfiguration[i] = PlotScanner.State.Invalid; //invalid, not traversible
                }
            }
            possibleConfigurations = new List<State[]>();
            // Fills possibleConfigurations afresh on every call, so a plot scanned again uses the
            // neighbours' latest states.
            CalculateConfigurations(0, p.nearbyMines, currentConfiguration);

            if(possibleConfigurations.Count == 1) { //this is a valid breakdown for this plot
                ambiguous = false;

                for(int i = 0;i<8;i++) {
                    // Only Unexplored slots become MSafe or MMine, and those plots are not yet in
                    // the map, so the Add calls below cannot hit a duplicate key.
                    if(possibleConfigurations[0][i] == PlotScanner.State.MSafe) {
                        possibleConfigurations[0][i] = State.Explored;
                        // A new safe scanner keeps dirty = true from its field initializer, so the
                        // walk in MinePlots can pick it next.
                        PlotScanner ps = new PlotScanner(nearbyPlots[i]);
                        ps.state = State.Explored;

                        scanners.Add(nearbyPlots[i], ps);
                    }
                    else if(possibleConfigurations[0][i] == State.MMine) {
                        possibleConfigurations[0][i] = State.Mine;
                        PlotScanner ps = new PlotScanner(nearbyPlots[i]);
                        ps.state = State.Mine;
                        ps.ambiguous = false;
                        // A known mine is never scanned, so it is marked resolved and not dirty.
                        ps.dirty = false;

                        scanners.Add(nearbyPlots[i], ps);
                    }
                    else if(possibleConfigurations[0][i] == State.Explored) {
                        // A safe neighbour that could not be resolved earlier is queued again,
                        // since this plot may have fixed some of its unknowns.
                        if(scanners[nearbyPlots[i]].ambiguous) {
                            scanners[nearbyPlots[i]].dirty = true;
                        }
                    }
                }
            }

            // Marked as scanned even when ambiguous; it runs again only if a later scan sets dirty
            // on it.
            dirty = false;
        }

        /// <summary>
        /// Depth-first search over the Unexplored slots from startNode onward: known Mines reduce
        /// minesLeft, the first Unexplored slot branches into MMine (if any mine is left) and MSafe
        /// on cloned arrays, then the loop stops. For example, with nearbyMines 1, a Mine at index
        /// 0 and Unexplored at 3 and 5, minesLeft falls to 0, so both slots can only be MSafe, and
        /// exactly one configuration is added.
        /// </summary>
        private void CalculateConfigurations(int startNode, int minesLeft, State[] current) {
            for(int i = startNode;i<8;i++) {
                if(current[i] == State.Mine) {
                    minesLeft --;
                }

                if(current[i] == State.Unexplored) {
                    if(minesLeft > 0) {
                        current[i] = PlotScanner.State.MMine;
                        if(i < 7) {
                            CalculateConfigurations(i+1, minesLeft-1, ((State[])current.Clone()));
                        }
                        else if(minesLeft - 1 == 0) {
                            possibleConfigurations.Add(((State[])current.Clone()));
                        }
                    }

                    current[i] = State.MSafe;
                    if(i < 7) {
                        CalculateConfigurations(i+1, minesLeft, ((State[])current.Clone()));
                    }
                    else if(minesLeft == 0) {
                        possibleConfigurations.Add(((State[])current.Clone()));
                    }

                    // The recursive calls handle the remaining slots, so this level stops here.
                    break;
                }
                else if(i == 7 && minesLeft == 0) {
                    possibleConfigurations.Add(current);
                }
            }
        }

        /// <summary>
        /// Debug drawing of every candidate configuration around this plot, with different square
        /// sizes so overlapping candidates stay visible, plus a double yellow outline on the plot
        /// itself.
        /// </summary>
        public void Draw() {
            foreach(State[] configuration in possibleConfigurations) {
                for(int i = 0;i<8;i++) {
                    float x = p.X + nearbyOffsets[i].x;
                    float y = p.Y + nearbyOffsets[i].y;

                    switch(configuration[i]) {
                    case State.Mine: {
                            DrawRect(new Rect(x - .25f, y - .25f, .5f, .5f), Color.red);
                            break;
                        }

                    case State.MMine: {
                            DrawRect(new Rect(x - .2f, y - .2f, .4f, .4f), Color.magenta);
                            break;
                        }

                    case State.MSafe: {
                            DrawRect(new Rect(x - .3f, y - .3f, .6f, .6f), Color.green);
                            break;
                        }

                    case State.Explored: {
                            DrawRect(new Rect(x - .35f, y - .35f, .7f, .7f), Color.grey);
                            break;
                        }

                    case State.Invalid: {
                            DrawRect(new Rect(x - .35f, y - .35f, .7f, .7f), Color.black);
                            break;
                        }

                    case State.Unexplored: {
                            DrawRect(new Rect(x - .15f, y - .15f, .3f, .3f), Color.blue);
                            break;
                        }
                    }
                }
            }

            DrawRect(new Rect(p.X - .45f, p.Y - .45f, .9f, .9f), Color.yellow);
            DrawRect(new Rect(p.X - .4f, p.Y - .4f, .8f, .8f), Color.yellow);
        }

        /// <summary>
        /// Outlines the rect on the plane at height .55, with the rect's y axis mapped to world z.
        /// </summary>
        private void DrawRect(Rect r, Color c) {
            Debug.DrawLine(new Vector3(r.xMin, .55f, r.yMin), new Vector3(r.xMin, .55f, r.yMax), c);
            Debug.DrawLine(new Vector3(r.xMin, .55f, r.yMax), new Vector3(r.xMax, .55f, r.yMax), c);
            Debug.DrawLine(new Vector3(r.xMin, .55f, r.yMin), new Vector3(r.xMax, .55f, r.yMin), c);
            Debug.DrawLine(new Vector3(r.xMax, .55f, r.yMin), new Vector3(r.xMax, .55f, r.yMax), c);
        }
    }
}
