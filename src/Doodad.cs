using UnityEngine;

public class Doodad : MonoBehaviour
{
    /// <summary>
    /// Sprite size class; the comments note where each one is anchored.
    /// </summary>
    public enum Height
    {
        Flat,           // Scale of 1; not a standing Doodad
        SingleHeight,   // Anchors on center
        DoubleHeight,   // Tall creatures; anchors on bottom
        Tall,           // Anchors on bottom
        Tiny            // Anchors on center
    }

    public Height height;
}
