/*
 * Plot effect whose only behavior is lifting itself 0.005 above the ground.
 */
using UnityEngine;

public class GenericPlotEffect : PlotEffect
{
	public void Start()
	{
		transform.position = transform.position + new Vector3(0, 0.005f, 0);
	}
}
