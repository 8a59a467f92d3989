/*
 * Mine count sprite whose frame equals the number. Init may run before or after Start, so
 * whichever comes first stores the number and the later one applies it to the SpriteSheet.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteSheet))]
public class NumberEffect : PlotEffect
{

	bool initialized;
	int number;
	
	public void Start()
	{
		if(initialized)
			SetNumber(number);
		initialized = true;
		transform.position = transform.position + new Vector3(0,0.01f,0);
	}
	
	public void Init(int number)
	{
		if(!initialized)
		{
			this.number = number;
		}
		else
		{
			SetNumber(number);
		}
		initialized = true;
	}
	
	private void SetNumber(int number)
	{
		SpriteSheet sheet = gameObject.GetComponent<SpriteSheet>();
		sheet.SetFrame(number);
	}
}
