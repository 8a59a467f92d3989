using UnityEngine;

public class TileSpriteAutosize : TileSprite
{
    /// <summary>
    /// The material must already have a texture; the size assumes 128 px per tile, so a 256x128
    /// texture gives 2 x 1.
    /// </summary>
    protected override void Awake()
    {
        // Calculate absolute size; assume 128 pixels per tile.
        xScale = renderer.material.mainTexture.width / 128.0f;
        yScale = renderer.material.mainTexture.height / 128.0f;
        base.Awake();
    }
}
