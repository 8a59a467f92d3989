/*
 * Draws a row of health pips, each a HealthIcon that switches between two frames, laid out from
 * the indicator's own offset.
 */
using UnityEngine;
using System.Collections.Generic;

public class HealthIcon : MonoBehaviour
{
		public Texture[] frames;
	
		public void SetFrame(int frame)
		{
			guiTexture.texture = frames[frame];
		}
}

public class HealthIndicator : SimpleIcon
{	
		public int currentHealth = 3;
		public int totalHealth = 3;
		public Vector2 firstTallyOffset;
		public Vector2 nextTallyOffset;
		public HealthIcon tallyPrefab;

		private List<HealthIcon> tallies;
		
		public override void Awake()
		{
			base.Awake();
			tallies = new List<HealthIcon>();
			setTotalHealth(totalHealth);	
		}
	
		public void setHealth(int count)
		{
			currentHealth = count;

			for(int i = 0; i<tallies.Count; i++)
			{
				// Pip i is lit (frame 1) when i is below count: with count 2 and three pips the
				// frames are 1, 1, 0.
				if(i+1<=count) tallies[i].SetFrame(1);
				else tallies[i].SetFrame(0);
			}
		}
		
		public void setTotalHealth(int count)
		{
			totalHealth = count;
			
			foreach(HealthIcon icon in tallies)
			{
				Destroy(icon.gameObject);
			}
			tallies.Clear();
			
			for(int i = 0; i < count; i++)
			{
				HealthIcon icon = (HealthIcon)Object.Instantiate(tallyPrefab);
				Vector2 pos = offset + firstTallyOffset + nextTallyOffset * i;
				SetGUITexture(icon.guiTexture, pos);
				tallies.Add(icon);
				// Parenting ties the pips' lifetime to the indicator's object.
				icon.transform.parent = transform;
			}
			// Reapplies the stored health so the new pips show the right frames.
			setHealth(currentHealth);
		}
}
