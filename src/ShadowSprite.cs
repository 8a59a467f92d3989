using UnityEngine;

/// <summary>
/// Ground-plane shadow quad; scale maps sprite height onto Z because the shadow mesh lies flat in
/// XZ.
/// </summary>
public class ShadowSprite : MonoBehaviour
{
    public float xScale = 1.0f;
    public float yScale = 1.0f;
	// Use this for initialization
	void Awake ()
	{
        // Add a mesh filter if one doesn't exist.
        if (GetComponent<MeshFilter>() == null)
        {
            gameObject.AddComponent<MeshFilter>();
        }

        // Grab the sprite mesh and attach it, if we haven't already.
        Mesh mesh = gameObject.GetComponent<MeshFilter>().sharedMesh;
        if (mesh == null)
        {
            mesh = Quadmesh.GetShadow();
            gameObject.GetComponent<MeshFilter>().sharedMesh = mesh;
        }

        // Match target sprite.
        Scale(xScale, yScale);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

    /// <summary>
    /// Y stays 1 because the mesh is flat; the sprite's height stretches the shadow's length along
    /// Z.
    /// </summary>
    public void Scale(float x, float y)
    {
        xScale = x;
        yScale = y;
        transform.localScale = new Vector3(xScale, 1.0f, yScale);
    }
}
