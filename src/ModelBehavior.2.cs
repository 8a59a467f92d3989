using UnityEngine;

/// <summary>
/// Spawns a model from modelPrefab in Awake and parents it under this object in Start.
/// </summary>
public class ModelBehavior : MonoBehaviour {

	//The prefab for the model that will be instantiated
	public GameObject modelPrefab;
	
	//The instantiated model
	protected GameObject model;
	
	public virtual void Awake()
	{
		if(modelPrefab != null)
			model = (GameObject)Instantiate(modelPrefab);
	}

	public virtual void Start ()
	{
		if(model != null)
		{
			model.transform.parent = transform;
			model.transform.localPosition = new Vector3(0,0,0);
			model.transform.localEulerAngles = new Vector3(0,0,0);
		}
	}
	
	// This function replaces the current model
	
	public void InitializeModel(GameObject m)
	{
		if (model != null) {
			Destroy(model.gameObject);
		}
		
		model = (GameObject)Instantiate(m);
		model.transform.parent = transform;
		model.transform.localPosition = new Vector3(0,0,0);
		model.transform.localEulerAngles = new Vector3(0,0,0);
		model.transform.localScale = new Vector3(1,1,1);
	}
}
