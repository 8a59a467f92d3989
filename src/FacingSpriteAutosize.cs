/*
 * Sizes a camera-facing sprite from its texture's pixel size, first picking a random texture when
 * any are listed.
 */
using UnityEngine;

public class FacingSpriteAutosize : FacingSprite
{
    public Texture2D[] randomTextures;

    protected override void Awake()
    {
        if (randomTextures.Length > 0)
        {
            renderer.material.mainTexture = randomTextures[Random.Range(0, randomTextures.Length)];
        }

        // Calculate absolute size; assume 128 pixels per tile.
        xScale = renderer.material.mainTexture.width / 128.0f;
        yScale = renderer.material.mainTexture.height / 128.0f;

        // Runs last because the base Awake reads xScale and yScale; a 256 by 128 texture gives 2
        // by 1.
        base.Awake();
    }
}
