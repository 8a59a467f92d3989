/*
 * Draws one corner piece of a tile border as a quad: Awake supplies a mesh if the filter lacks one
 * and halves the x and z scale, and Init then places it, turns it and sets its sprite frame.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(SpriteSheet))]
public class Border : MonoBehaviour {

	void Awake () {
		Mesh quadmesh = gameObject.GetComponent<MeshFilter>().sharedMesh;
		if (quadmesh == null) {
			quadmesh = Quadmesh.Get();
			gameObject.GetComponent<MeshFilter>().sharedMesh = quadmesh;
		}
		transform.localScale = new Vector3(0.5f, 1, 0.5f);
	}
	
	public void Init(int frame, Vector3 position, Quaternion rotation) {
		transform.localPosition = position;
		transform.rotation = rotation;
		SpriteSheet s = GetComponent<SpriteSheet>();
		s.SetFrame(frame);
	}
}
