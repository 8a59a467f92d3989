/*
 * Fading plot highlight that lifts itself 0.015 and removes itself half a second after Init.
 */
using UnityEngine;

public class HilightEffect : PlotEffect
{
	
	private const float lifetime = 0.5f;
	
	float lifeLeft;
	
	public void Start()
	{
		transform.position = transform.position + new Vector3(0, 0.015f, 0);
	}
	
	public void Update()
	{
		// With 0.25s left the alpha is 0.5; calling Init again restarts the fade.
		float halfLife = lifeLeft/lifetime;
		renderer.material.SetColor("_TintAndAlpha",new Color(.5f,.5f,.5f,halfLife));
		if(halfLife <= 0)
			Remove();
		
		lifeLeft -= Time.deltaTime;
	}
	
	public override void Init()
	{
		lifeLeft = lifetime;
	}
}
