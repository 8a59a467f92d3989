using UnityEngine;

/// <summary>
/// Flat ground tile lying in the XZ plane; a mesh set in the editor is kept.
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class TileSprite : MonoBehaviour
{
    public float xScale = 1.0f;
    public float yScale = 1.0f;
	// Use this for initialization
    protected virtual void Awake()
	{
        // Grab the quadmesh and attach it, if we haven't already.
        Mesh mesh = gameObject.GetComponent<MeshFilter>().sharedMesh;
        if (mesh == null)
        {
            mesh = Quadmesh.Get();
            gameObject.GetComponent<MeshFilter>().sharedMesh = mesh;
        }
        
        // Y stays 1 because the quad has no height.
        transform.localScale = new Vector3(xScale, 1.0f, yScale);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
