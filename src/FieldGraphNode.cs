/*
 * Spatial index for plots: a quadtree of square nodes in which each size-1 leaf holds one Plot.
 * The root is a static shared by the whole program, and it grows by doubling whenever an added or
 * looked-up point lies outside it. Children are created on demand when adding, while lookups only
 * follow existing branches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FieldGraphNode {
    public enum Dir { TL, TR, BL, BR }

    private static FieldGraphNode ROOT;

    /// <summary>
    /// Returns the current root; ExpandRoot can replace it, so callers should fetch it again
    /// instead of keeping an old reference.
    /// </summary>
    public static FieldGraphNode Root() {
        return ROOT; 
    }

    public static void SetRoot(FieldGraphNode r) {
        ROOT = r;
    }

    private FieldGraphNode[] children;

    /// <summary>
    /// Side length of the node's square, centred on x, y; it halves at each level down, and 1 marks
    /// a leaf.
    /// </summary>
    private int scale;
    private float x;
    private float y;

    private Plot data;

    public FieldGraphNode(int scale, float x, float y) {
        this.scale = scale;
        this.x = x;
        this.y = y;

        children = new FieldGraphNode[4];
    }

    /// <summary>
    /// Returns the plot stored at the leaf that contains the point, or null when no branch was
    /// created there. A point outside the root still grows the root first, so a lookup can enlarge
    /// the tree.
    /// </summary>
    public Plot GetNode(float px, float py) {
        if(this == ROOT) {
            // scale/2 is integer division, so a size-1 root covers only its exact centre and any
            // other point triggers an expansion.
            if(px < x - scale/2 || px > (x + scale/2) || py < y - scale/2 || py > (y + scale/2)) {
                ExpandRoot(px, py);
                return ROOT.GetNode(px, py);
            }
        }

        if(scale == 1) {
            return data;
        }
        else {
            FieldGraphNode child;

            // The quadrant names take smaller y as top, so TL means py < y and px < x.
            if(py<y) {
                if(px<x) {
                    child = GetChild(Dir.TL);
                }
                else {
                    child = GetChild(Dir.TR);
                }
            }
            else {
                if(px<x) {
                    child = GetChild(Dir.BL);
                }
                else {
                    child = GetChild(Dir.BR);
                }
            }

            if(child == null) {
                return null;
            }
            else {
                return child.GetNode(px, py);
            }
        }
    }

    public void AddNode(float px, float py, Plot p) {
        AddNode(px, py, p, true);
    }

    /// <summary>
    /// Stores p at the size-1 leaf for the point and rewrites p.X and p.Y to that leaf's centre.
    /// With onlyIfEmpty set, an occupied leaf keeps its plot.
    /// </summary>
    public void AddNode(float px, float py, Plot p, bool onlyIfEmpty) {
        if(this == ROOT) {
            if(px < x - scale/2 || px > (x + scale/2) || py < y - scale/2 || py > (y + scale/2)) {
                // The loop goes through expansion and retry until the point lies inside the root.
                ExpandRoot(px, py);
                ROOT.AddNode(px, py, p);

                return;
            }
        }

        if(scale == 1) {
            if(!onlyIfEmpty || data == null) {
                data = p;
                data.X = x;
                data.Y = y;
            }
        }
        else {
            if(py<y) {
                if(px<x) {
                    AlwaysGetChild(Dir.TL).AddNode(px, py, p, onlyIfEmpty);
                }
                else {
                    AlwaysGetChild(Dir.TR).AddNode(px, py, p, onlyIfEmpty);
                }
            }
            else {
                if(px<x) {
                    AlwaysGetChild(Dir.BL).AddNode(px, py, p, onlyIfEmpty);
                }
                else {
                    AlwaysGetChild(Dir.BR).AddNode(px, py, p, onlyIfEmpty);
                }
            }
        }
    }

    private FieldGraphNode GetChild(Dir n) {
        return children[(int)n];
    }

    private FieldGraphNode AlwaysGetChild(Dir n) {
        if(children[(int)n] == null) {
            CreateChild(n);
        }

        return children[(int)n];
    }

    private void CreateChild(Dir n) {
        if(scale == 1) {
            Debug.LogError("Trying to create a child on a leaf node.");
        }

        // Child side is half of this node's, and its centre sits a quarter of this side away. For
        // scale 2 at (0.5, 0.5), the TR child is a size-1 node at (1, 0).
        float cs = scale/2f;

        if(n == Dir.TL) {
            children[(int)n] = new FieldGraphNode((int)cs, x-cs/2, y-cs/2);
        }
        else if(n == Dir.TR) {
            children[(int)n] = new FieldGraphNode((int)cs, x+cs/2, y-cs/2);
        }
        else if(n == Dir.BL) {
            children[(int)n] = new FieldGraphNode((int)cs, x-cs/2, y+cs/2);
        }
        else if(n == Dir.BR) {
            children[(int)n] = new FieldGraphNode((int)cs, x+cs/2, y+cs/2);
        }
    }

    /// <summary>
    /// Wraps this node in a new root twice its size whose centre is this node's corner on the side
    /// of the point, so this node becomes the opposite quadrant. For example, a size-1 root at
    /// (0,0) given (1,0) becomes the TL child of a size-2 root at (0.5, 0.5), and (1,0) then lies
    /// in its TR quadrant.
    /// </summary>
    private void ExpandRoot(float px, float py) {
        Dir ondir;
        float rootx, rooty;

        if(py<y) {
            if(px<x) {
                rootx = x - scale/2f;
                rooty = y - scale/2f;
                ondir = Dir.BR;
            }
            else {
                rootx = x + scale/2f;
                rooty = y - scale/2f;
                ondir = Dir.BL;
            }
        }
        else {
            if(px<x) {
                rootx = x - scale/2f;
                rooty = y + scale/2f;
                ondir = Dir.TR;
            }
            else {
                rootx = x + scale/2f;
                rooty = y + scale/2f;
                ondir = Dir.TL;
            }
        }

        FieldGraphNode newRoot = new FieldGraphNode(scale*2, rootx, rooty);
        newRoot.children[(int)ondir] = this;

        ROOT = newRoot;
    }

    /// <summary>
    /// Debug outlines of every node at height 2. The colour is 1/scale in red and green, so smaller
    /// nodes are drawn brighter.
    /// </summary>
    public void Draw() {
        Debug.DrawLine(new Vector3(x- scale/2.0f, 2, y - scale/2.0f), new Vector3(x-scale/2.0f, 2, y + scale/2.0f), new Color(1.0f/scale,1.0f/scale,0));
        Debug.DrawLine(new Vector3(x+scale/2.0f, 2, y - scale/2.0f), new Vector3(x+scale/2.0f, 2, y + scale/2.0f), new Color(1.0f/scale,1.0f/scale,0));

        Debug.DrawLine(new Vector3(x- scale/2.0f, 2, y - scale/2.0f), new Vector3(x+scale/2.0f, 2, y - scale/2.0f), new Color(1.0f/scale,1.0f/scale,0));
        Debug.DrawLine(new Vector3(x- scale/2.0f, 2, y + scale/2.0f), new Vector3(x+scale/2.0f, 2, y + scale/2.0f), new Color(1.0f/scale,1.0f/scale,0));


        foreach(FieldGraphNode n in children) {
            if(n != null) {
                n.Draw();
            }
        }
    }

    /// <summary>
    /// Lets foreach walk all stored plots depth-first in TL, TR, BL, BR order. Parent nodes skip
    /// empty leaves, but a tree that is only one leaf yields its data as is.
    /// </summary>
    public IEnumerator<Plot> GetEnumerator() {
        if(scale == 1) {
            yield return data;
        }
        else {
            foreach(FieldGraphNode n in children) {
                if(n != null) {
                    foreach(Plot p in n) {
                        if(p!=null)
                            yield return p;
                    }
                }
            }
        }
    }
}
