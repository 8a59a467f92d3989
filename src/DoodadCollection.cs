/*
 * Keeps one live instance that sorts the doodads of the chosen tileset into height buckets, then
 * hands out a random doodad no taller than a requested height. Start picks the tileset from the
 * game settings and fills the buckets. The static GetDoodadReference reads whichever instance is
 * current, so Start must have run before it is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DoodadCollection : MonoBehaviour
{
		public Doodad[] tileset1;
		public Doodad[] tileset2;
		public Doodad[] tileset3;
		public Doodad[] tileset4;
		public Doodad[] tileset5;
			
		private static DoodadCollection instance;
		
		private List<Doodad> tinyDoodads;
		private List<Doodad> flatDoodads;
		private List<Doodad> singleHeightDoodads;
		private List<Doodad> doubleHeightDoodads;
		private List<Doodad> tallDoodads;
	
		private void Start()
		{
			// A newer collection replaces the old one and destroys the old one's game object.
			if(instance != null) Destroy(instance.gameObject);
			instance = this;
			
			tinyDoodads = new List<Doodad>();
			flatDoodads = new List<Doodad>();
			singleHeightDoodads = new List<Doodad>();
			doubleHeightDoodads = new List<Doodad>();
			tallDoodads = new List<Doodad>();	
			
			Doodad[] collect;
			// Values 1 to 4 pick tilesets 2 to 5, and any other value falls back to tileset1.
			switch(GameSettings.l.doodadSet)
			{
			default:
				collect = tileset1;break;
			case 1:
				collect = tileset2;break;
			case 2:
				collect = tileset3;break;
			case 3:
				collect = tileset4;break;
			case 4:
				collect = tileset5;break;
			}
			
			foreach(Doodad doodad in collect)
			{	
				if (doodad==null) continue;
				switch(doodad.height)
				{
				case Doodad.Height.Tiny:
					tinyDoodads.Add(doodad);break;
				case Doodad.Height.Flat:
					flatDoodads.Add(doodad);
					goto case Doodad.Height.SingleHeight;
				case Doodad.Height.SingleHeight:
					singleHeightDoodads.Add(doodad);
					goto case Doodad.Height.DoubleHeight;
				case Doodad.Height.DoubleHeight:
					doubleHeightDoodads.Add(doodad);
					goto case Doodad.Height.Tall;
				case Doodad.Height.Tall:
					tallDoodads.Add(doodad);
					break;
				}
			}
		}
	
		public static Doodad GetDoodadReference(Doodad.Height maxHeight)
		{
			List<Doodad> selected;
			
			switch(maxHeight)
			{
			case Doodad.Height.Tall:
				selected =  instance.tallDoodads;break;
			case Doodad.Height.DoubleHeight:
				selected =  instance.doubleHeightDoodads;break;
			case Doodad.Height.SingleHeight:
				selected =  instance.singleHeightDoodads;break;
			case Doodad.Height.Flat:
				selected =  instance.flatDoodads;break;
			default:
				selected =  instance.tinyDoodads;break;
			}
			
			// Returns null when no doodad fits under the requested height.
			if(selected.Count==0) return null;
			
			// The integer overload of Random.Range excludes its upper bound, so ind is always a
			// valid index.
			int ind = UnityEngine.Random.Range(0,selected.Count);
			return selected[ind];
		}
}
