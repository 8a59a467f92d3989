using UnityEngine;
using System;

/// <summary>
/// Shows a single cell of a columns x rows texture atlas by changing the material's texture offset
/// and scale.
/// </summary>
public class SpriteSheet : MonoBehaviour
{
    public int columns = 1;
    public int rows = 1;
    public int initialFrame;
    public float defaultFrameRate = 5.0f;
    [NonSerialized]
    public int currentFrame;
    [NonSerialized]
    public bool currentFlipped;
    protected int frames;
    Vector2 size;
    Material material;

    // Use this for initialization
    public virtual void Awake()
    {
        // columns and rows must be nonzero; the frame count is columns * rows.
        size = new Vector2(1.0f / columns, 1.0f / rows);
        material = GetComponent<MeshRenderer>().material;
        frames = columns * rows;

        SetFrame(initialFrame);
    }

    public void SetFrame(int frame)
    {
        SetFrame(frame, false);
    }

    public void SetFrame(int frame, bool flipped)
    {
        currentFrame = frame;
        currentFlipped = flipped;

        // Size of thing is easy; 1/1 of the texture or 1/colums horizontally or 1/rows vertically.
        // This next bit is really ugly, but whatever.

        float x = frame % columns;
        float y = frame / columns;
        // UV origin is at the bottom left, so rows are counted down from the top. Example: 4x2
        // sheet, frame 5 gives x=1, y=1, offset (0.25, 0).
        Vector2 offset = new Vector2(x * size.x, 1.0f - size.y - y * size.y);
        Vector2 cSize = size;

        // Mirroring uses a negative X scale and moves the offset to the cell's right edge.
        if (flipped)
        {
            // Offset holds the coordinates the other way around.
            offset.x = offset.x + size.x;
            cSize.x = -cSize.x;
        }

        material.SetTextureOffset("_MainTex", offset);
        material.SetTextureScale("_MainTex", cSize);
    }

    /// <summary>
    /// Copies the layout only; the caller sets the frame afterwards, and this object's Awake uses
    /// its own columns and rows.
    /// </summary>
    public void Match(SpriteSheet other)
    {
        columns = other.columns;
        rows = other.rows;
        frames = other.frames;
        size = other.size;
    }
}
