/*
 * Base for plot overlays. Awake strips Unity's clone suffix so names match their prefabs in
 * AddUniqueEffect, and Remove unregisters the effect from the nearest plot before destroying it.
 */
using UnityEngine;

[RequireComponent (typeof (TileSprite))]
public class PlotEffect : MonoBehaviour
{
	public void Awake()
	{
		if(name.Equals(string.Empty))
		{
			Debug.LogError("Plot Effects must have a Name");
			return;
		}
		int cloneSuffix = name.IndexOf("(");
		if(cloneSuffix >= 0)
			name = name.Remove(cloneSuffix);
	}
	
	public void Remove()
	{
		Plot p = Level.Field().NearestPlot(transform.position);
		p.RemoveEffect(this);
		
		Destroy(this.gameObject);
	}
	
	public virtual void Init()
	{
	}
}
