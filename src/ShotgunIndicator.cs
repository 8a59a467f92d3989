/*
 * A hiding icon that shows one tally texture per shotgun round, adding or removing tallies at the
 * end of a row to match the count.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShotgunIndicator : HidingIcon
{
		public Vector2 firstTallyOffset;
		public Vector2 nextTallyOffset;
		public GUITexture tallyPrefab;
	
		private List<GUITexture> tallies;
	
		private int currentRounds;
	
		public override void Awake()
		{
			base.Awake();
			tallies = new List<GUITexture>();
			setRounds(18);
		}
	
		public void setRounds(int count)
		{
			while(count>currentRounds)
			{
				currentRounds++;
				GUITexture tally = (GUITexture)Object.Instantiate(tallyPrefab);
				// currentRounds has already been incremented, so the first tally sits one
				// nextTallyOffset past firstTallyOffset.
				Vector2 pos = offset + firstTallyOffset + nextTallyOffset * currentRounds;
				SetGUITexture(tally.guiTexture, pos);
				tallies.Add(tally);
			}
			
			while (count<currentRounds)
			{
				// Surplus tallies are destroyed from the end of the list.
				Destroy(tallies[tallies.Count-1].gameObject);
				tallies.RemoveAt(tallies.Count-1);
				currentRounds--;
			}
		}
}
