/*
 * Holds a doodad model on a plot. Tiny doodads get a random offset inside the tile at start.
 * Larger ones dim toward shadeMin while Shade is called and recover to full alpha in Update once
 * the calls stop.
 */
using UnityEngine;

public class DoodadHolder : ModelBehavior
{
	Doodad doodad;
	float shadeMin = 0.4f;
	float shade = 1;

	override public void Start()
	{
		base.Start();
		
		doodad = model.GetComponent<Doodad>();
		
		// Offsets fall within ±0.5 on x and z of the holder's origin.
		if (doodad.height == Doodad.Height.Tiny) {
			transform.localPosition = new Vector3(Random.value-0.5f,0,Random.value-0.5f);
		}
	}
	
	public void Update()
	{
		if (shade < 1) {
			shade += Time.deltaTime;
			if (shade > 1) {
				shade = 1;
			}
			Color tint = model.renderer.material.GetColor("_TintAndAlpha");
			tint.a = shade;
			model.renderer.material.SetColor("_TintAndAlpha", tint);
		}
	}
	
	public void Shade()
	{
		if (doodad.height == Doodad.Height.Tiny) return;
		shade -= Time.deltaTime*2; // Shade changes quicker than unshade
		shade = Mathf.Max(shade, shadeMin);

	}
}
