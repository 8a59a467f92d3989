/*
 * Spawns a model prefab as a child of this object, destroying any earlier model first, and hands
 * the instance out through Model().
 */
using UnityEngine;

public class ModelBehavior : MonoBehaviour
{
    public GameObject modelReference;
    protected GameObject model;

	// Use this for initialization
    public virtual void Awake()
    {
        if (modelReference != null)
            InitializeModel(modelReference);
    }

    public void InitializeModel(GameObject prefab)
    {
        if (model != null)
        {
            Destroy(model.gameObject);
        }
        model = (GameObject)Instantiate(prefab);

        // Apply the same transform to the model as the prefab has.
        Vector3 scale = model.transform.localScale;
        Vector3 position = model.transform.localPosition;
        Quaternion rotation = model.transform.localRotation;

        // Assigning parent keeps the world position, so the prefab's local scale, position and
        // rotation saved above are put back afterward.
        model.transform.parent = transform;
        model.transform.localScale = scale;
        model.transform.localPosition = position;
        model.transform.localRotation = rotation;
    }
	
    public virtual void Start()
    {

    }

    public GameObject Model()
    {
        return model;
    }
}
