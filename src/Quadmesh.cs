/*
 * Creates each of four quad meshes on first request and caches it in a static field, so every
 * later caller receives the same Mesh object: a flat floor tile, an upright quad anchored at its
 * bottom edge, one anchored at its center, and a skewed flat shadow. A change made to a returned
 * mesh shows on every object using it.
 */
using UnityEngine;

// Quadmesh is a renderable region of space intended for use as tiles or sprites
// on top of scene geometry.  It is a finite, rectangular area bounded by 4 vertices
// and rendered with 2 triangles.
public class Quadmesh
{
    /// <summary>
    /// The shadow's far edge sits shadowHeight along z and is shifted by shadowSkew in x, so the
    /// shadow leans toward negative x.
    /// </summary>
    const float shadowSkew = -0.3f;
    const float shadowHalfwidth = 0.5f;
    const float shadowHeight = 1.0f;
    static Mesh instance = null;
    static Mesh bottomInstance = null;
    static Mesh centerInstance = null;
    static Mesh shadowInstance = null;
    
    public static Mesh Get()
    {
        // Create the shared quadmesh instance if needed.
        if (instance == null)
        {
            // Flat in the XZ plane at y = 0, centered on the origin and one unit on each side.
            instance = new Mesh();

            Vector3 ul = new Vector3(-0.5f, 0, 0.5f);
            Vector3 ur = new Vector3(0.5f, 0, 0.5f);
            Vector3 ll = new Vector3(-0.5f, 0, -0.5f);
            Vector3 lr = new Vector3(0.5f, 0, -0.5f);

            // Vertices are assigned before triangles, since Unity rejects indices past the current
            // vertex count.
            instance.vertices = new Vector3[] { ul, ur, ll, lr };

            // These coordinates are both inclusive; try to account for this effect by not quite getting to the edge.
            Vector2 iul = new Vector2(1.0f / 128.0f, 127.0f / 128.0f);
            Vector2 iur = new Vector2(127.0f / 128.0f, 127.0f / 128.0f);
            Vector2 ill = new Vector2(1.0f / 128.0f, 1.0f / 128.0f);
            Vector2 ilr = new Vector2(127.0f / 128.0f, 1.0f / 128.0f);

            instance.uv = new Vector2[] { iul, iur, ill, ilr };

            // Two triangles split along the ur–ll diagonal, both with the same winding so the quad
            // faces one way.
            instance.triangles = new int[] { 0, 1, 2, 1, 3, 2 };

            // Normals and bounds are recomputed from the new vertices; the bounds are what Unity
            // uses to cull the mesh.
            instance.RecalculateNormals();
            instance.RecalculateBounds();
        }
        return instance;
    }

    public static Mesh GetBottomAligned()
    {
        // Create the shared quadmesh instance if needed.
        if (bottomInstance == null)
        {
            // Upright in the XY plane from y = 0 to 1, so the object's origin is the bottom edge;
            // FacingSprite picks this when bottomAligned is set.
            bottomInstance = new Mesh();

            Vector3 ul = new Vector3(-0.5f, 1.0f, 0);
            Vector3 ur = new Vector3(0.5f, 1.0f, 0);
            Vector3 ll = new Vector3(-0.5f, 0, 0);
            Vector3 lr = new Vector3(0.5f, 0, 0);

            bottomInstance.vertices = new Vector3[] { ul, ur, ll, lr };

            // Unlike Get, these UVs cover the full 0 to 1 range with no inset.
            Vector2 iul = new Vector2(0/128.0f, 128/128.0f);
            Vector2 iur = new Vector2(128/128.0f, 128/128.0f);
            Vector2 ill = new Vector2(0/128.0f, 0/128.0f);
            Vector2 ilr = new Vector2(128/128.0f, 0/128.0f);

            bottomInstance.uv = new Vector2[] { iul, iur, ill, ilr };

            bottomInstance.triangles = new int[] { 0, 1, 2, 1, 3, 2 };

            bottomInstance.RecalculateNormals();
            bottomInstance.RecalculateBounds();
        }
        return bottomInstance;
    }

    public static Mesh GetCenterAligned()
    {
        // Create the shared quadmesh instance if needed.
        if (centerInstance == null)
        {
            centerInstance = new Mesh();

            // Spans y from -0.5 to 0.5, putting the pivot at the center.
            Vector3 ul = new Vector3(-0.5f, 0.5f, 0);
            Vector3 ur = new Vector3(0.5f, 0.5f, 0);
            Vector3 ll = new Vector3(-0.5f, -0.5f, 0);
            Vector3 lr = new Vector3(0.5f, -0.5f, 0);

            centerInstance.vertices = new Vector3[] { ul, ur, ll, lr };

            Vector2 iul = new Vector2(0 / 128.0f, 128 / 128.0f);
            Vector2 iur = new Vector2(128 / 128.0f, 128 / 128.0f);
            Vector2 ill = new Vector2(0 / 128.0f, 0 / 128.0f);
            Vector2 ilr = new Vector2(128 / 128.0f, 0 / 128.0f);

            centerInstance.uv = new Vector2[] { iul, iur, ill, ilr };

            centerInstance.triangles = new int[] { 0, 1, 2, 1, 3, 2 };

            centerInstance.RecalculateNormals();
            centerInstance.RecalculateBounds();
        }
        return centerInstance;
    }

    public static Mesh GetShadow()
    {
        if (shadowInstance == null)
        {
            shadowInstance = new Mesh();


            // Near edge on the origin at z = 0; the far edge at z = 1 runs from x = -0.8 to 0.2.
            Vector3 ul = new Vector3(-0.5f + shadowSkew, 0, shadowHeight);
            Vector3 ur = new Vector3(0.5f + shadowSkew, 0, shadowHeight);
            Vector3 ll = new Vector3(-0.5f, 0, 0);
            Vector3 lr = new Vector3(0.5f, 0, 0);

            shadowInstance.vertices = new Vector3[] { ul, ur, ll, lr };

            Vector2 iul = new Vector2(0f, 128 / 128.0f);
            Vector2 iur = new Vector2(128 / 128.0f, 128 / 128.0f);
            Vector2 ill = new Vector2(0f, 0 / 128.0f);
            Vector2 ilr = new Vector2(128 / 128.0f, 0 / 128.0f);

            shadowInstance.uv = new Vector2[] { iul, iur, ill, ilr };

            shadowInstance.triangles = new int[] { 0, 1, 2, 1, 3, 2 };

            shadowInstance.RecalculateNormals();
            shadowInstance.RecalculateBounds();
        }
        return shadowInstance;
    }
}
