/*
 * An icon that slides in and out and carries its own tally, which follows the icon's animated
 * position plus tallyOffset every frame.
 */
using UnityEngine;

public class CounterIcon : HidingIcon
{
		public Vector2 tallyOffset;
		public Tally tallyPrefab;
		
		private Tally tally;
		
		public override void Awake()
		{
			base.Awake();
			tally = (Tally)Object.Instantiate(tallyPrefab);
		}
		
		public override void Update()
		{
			base.Update();
			SetGUITexture(tally.guiTexture, currentPosition + tallyOffset);
		}
		
		public void setTally(int count)
		{
			// The frame shown is count plus one, so a count of 0 shows frame 1.
			count++;
			tally.SetFrame(count);
		}
}
