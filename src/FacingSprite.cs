using UnityEngine;

/// <summary>
/// Camera-facing billboard: turned to match the main camera and shifted so its anchor appears at
/// heightOffset above the ground.
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
public class FacingSprite : MonoBehaviour
{
    public float heightOffset = 0.0f;           // How high off the ground this anchor point will be (perpendicular to the camera clip plane).
    public float xScale = 1.0f;                 // Scale of the sprite
    public float yScale = 1.0f;
    public bool bottomAligned = true;           // Whether the anchor point is on the center or bottom of the mesh.

    // Use this for initialization
    protected virtual void Awake ()
    {
        // Add a mesh filter if one doesn't exist.
        if (GetComponent<MeshFilter>() == null)
        {
            // Awake order matters here; the filter has to exist before the shared mesh is read
            // below.
            gameObject.AddComponent<MeshFilter>();
        }
     
        // Grab the sprite mesh and attach it, if we haven't already.
        Mesh mesh = gameObject.GetComponent<MeshFilter>().sharedMesh;
        // A mesh set in the editor is kept; only an empty filter gets a shared quad, and all
        // sprites share that one Mesh.
        if (mesh == null)
        {
            if (bottomAligned)
            {
                mesh = Quadmesh.GetBottomAligned();
            }
            else
            {
                mesh = Quadmesh.GetCenterAligned();
            }
            gameObject.GetComponent<MeshFilter>().sharedMesh = mesh;
        }

        // Move the object towards the bottom of the screen by the requested height offset.
        Vector3 rotation = Camera.mainCamera.transform.rotation.eulerAngles;

        // X: The amount we move down the screen is the Tangent of the rotation angle, times the object height.
        float offset = Mathf.Tan(Mathf.Deg2Rad * rotation.x) * heightOffset;

        // Y: The amount we move in X is the component of the Y rotation parallel to the plane.
        // Amount we move in Z is the component perpendicular to the plane.
        transform.localPosition =
            new Vector3(Mathf.Sin(Mathf.Deg2Rad * rotation.y) * offset,
                                   0.0f,
                                   Mathf.Cos(Mathf.Deg2Rad * rotation.y) * offset);
        // Scale is on local X and Y because the billboard quad lies in the XY plane, unlike tiles,
        // which lie in XZ.
        transform.localScale = new Vector3(xScale, yScale, 1.0f);
        // The only part of the camera orientation that matters is the rotation.
        transform.localRotation = Camera.mainCamera.transform.rotation;

        
        // Every facing sprite gets a shadow; DropShadow.Start reads xScale and yScale, so these
        // are set first.
        if (GetComponent<DropShadow>() == null)
        {
            gameObject.AddComponent<DropShadow>();
        }
    }

    // Update is called once per frame
    void Update ()
    {

    }
}
