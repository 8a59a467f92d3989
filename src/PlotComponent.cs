/*
 * Base classes for anything placed on a plot. Ground features stay hidden until their plot is
 * revealed. All features can react to being stepped on, report a GroundRules kind for pathing, and
 * run an OnKill hook before destruction.
 */
using UnityEngine;

abstract public class GroundComponent : PlotComponent
{
	public override void Start()
	{
		base.Start();
		// Requires a parent with a Plot, as Plot's setters provide.
		if(!transform.parent.gameObject.GetComponent<Plot>().isRevealed)
		{
			model.renderer.enabled = false;
		}
	}
	
	public virtual void Reveal()
	{
		model.renderer.enabled = true;
	}
}

abstract public class PlotComponent : ModelBehavior
{
	public virtual void StepOn(Character character, Plot parent)
	{
		
	}
	
	public virtual bool UnexploredOnly()
	{
		return false;
	}
	
	public void Kill()
	{
		OnKill();
		Destroy(gameObject);
	}
	
	protected virtual void OnKill()
	{
		
	}
	
	public virtual GroundRules.Kind Kind()
	{
		return GroundRules.Kind.PassThrough;
	}
}

abstract public class SurfaceComponent : PlotComponent
{
	
}
