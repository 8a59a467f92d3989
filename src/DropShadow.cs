using UnityEngine;

/// <summary>
/// Builds a separate ground-level shadow object that follows this sprite, mirrors its visibility
/// and copies its animation frame.
/// </summary>
public class DropShadow : MonoBehaviour
{
    GameObject shadowObject;
    SpriteSheet shadowSprite;
    SpriteSheet referenceSprite;
	// Use this for initialization
	void Start ()
    {
        shadowObject = new GameObject("DropShadow");
        MeshRenderer renderer = shadowObject.AddComponent<MeshRenderer>();
        // Reading .material gives a per-renderer copy, so the shader swap below leaves the source
        // sprite's material untouched.
        renderer.material = GetComponent<MeshRenderer>().material;
        renderer.material.shader = Shader.Find("Sprite/Shadow");

        ShadowSprite shadow = shadowObject.AddComponent<ShadowSprite>();
        FacingSprite facing = GetComponent<FacingSprite>();
        // Requires a FacingSprite on this object; the shadow takes its scale so its footprint
        // matches the sprite's size.
        shadow.Scale(facing.xScale, facing.yScale);

        referenceSprite = GetComponent<SpriteSheet>();
        // Only animated sprites get a SpriteSheet on the shadow; static sprites keep the whole
        // texture.
        if (referenceSprite != null)
        {
            shadowSprite = shadowObject.AddComponent<SpriteSheet>();
            shadowSprite.Match(referenceSprite);
        }

        // Incorporate the rotation of the parent into the rotation of the shadow.
        shadowObject.transform.rotation = Quaternion.Euler(0.0f, transform.rotation.eulerAngles.y, 0.0f);
    }

    /// <summary>
    /// LateUpdate runs after movement in Update, so the shadow follows the position from this frame
    /// rather than the last.
    /// </summary>
    void LateUpdate()
    {
        // Keep the shadow just above the floor plane.
        shadowObject.transform.position =
            new Vector3(transform.position.x, 0.06f, transform.position.z);

        // Apply the same enable/disable to this object.
        shadowObject.renderer.enabled = gameObject.renderer.enabled;

        // If we're animating this, enable animation in the shadow.
        if (referenceSprite != null)
        {
            // Flip state is copied as well, so a mirrored sprite casts a mirrored shadow.
            shadowSprite.SetFrame(referenceSprite.currentFrame, referenceSprite.currentFlipped);
        }
    }

    /// <summary>
    /// The shadow is not parented to this object, so it must be destroyed explicitly or it outlives
    /// the sprite.
    /// </summary>
    void OnDisable()
    {
        Destroy(shadowObject);
    }
}
