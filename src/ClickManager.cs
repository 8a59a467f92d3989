using UnityEngine;

/// <summary>
/// Holds no behaviour; Start and Update are empty, so adding it to an object has no effect.
/// </summary>
public class ClickManager : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
