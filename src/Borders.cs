/*
 * Outlines one plot with four Border corner pieces and recycles whole outlines through a static
 * pool. Awake builds the four children once per instance, so pooled outlines keep them. GetBorder
 * hands out a pooled or new outline, Init shows it at a position and picks each corner's frame
 * from which surrounding plots are revealed, and RecycleBorder hides it and returns it to the
 * pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class Borders : MonoBehaviour {
	
	public Border borderPrefab;
	private Border[] borders;
	private int[] frames;
	
	/// <summary>
	/// One pool is shared by every Borders, whatever prefab it came from, and a popped instance
	/// stays inactive until Init runs.
	/// </summary>
	private static Stack<Borders> borderPool;
	
	public static Borders GetBorder(Borders prefab) {
		if (borderPool == null) {
			borderPool = new Stack<Borders>();
		}
		if (borderPool.Count > 0) {
			return borderPool.Pop();
		}
		return Instantiate(prefab) as Borders;
	}
	
	public static void RecycleBorder(Borders b) {
		if (borderPool == null) {
			borderPool = new Stack<Borders>();
		}
		b.borders[0].renderer.enabled = false;
		b.borders[1].renderer.enabled = false;
		b.borders[2].renderer.enabled = false;
		b.borders[3].renderer.enabled = false;
		b.gameObject.active = false;
		borderPool.Push(b);
	}
	
	/// <summary>
	/// Init applies these to borders[0..3] in index order, paired with frames[0..3] from the west,
	/// north, east and south plot triples.
	/// </summary>
	private static Vector3 NWOffset = new Vector3(-0.25f, 0, 0.25f);
	private static Vector3 NEOffset = new Vector3(0.25f, 0, 0.25f);
	private static Vector3 SWOffset = new Vector3(0.25f, 0, -0.25f);
	private static Vector3 SEOffset = new Vector3(-0.25f, 0, -0.25f);
	
	private static Quaternion NWRotation = Quaternion.Euler(0, -90, 0);
	private static Quaternion NERotation = Quaternion.Euler(0, 0, 0);
	private static Quaternion SWRotation = Quaternion.Euler(0, 90, 0);
	private static Quaternion SERotation = Quaternion.Euler(0, 180, 0);
	
	void Awake () {
		borders = new Border[4];
		frames = new int[4];
		AddSubBorder(0);
		AddSubBorder(1);
		AddSubBorder(2);
		AddSubBorder(3);
	}
	
	public void Init(Vector3 position) {
		gameObject.active = true;
		borders[0].renderer.enabled = true;
		borders[1].renderer.enabled = true;
		borders[2].renderer.enabled = true;
		borders[3].renderer.enabled = true;
		
		transform.position = position;
		
		CalculateFrames();
		
		borders[0].Init(frames[0], NWOffset, NWRotation);
		borders[1].Init(frames[1], NEOffset, NERotation);
		borders[2].Init(frames[2], SWOffset, SWRotation);
		borders[3].Init(frames[3], SEOffset, SERotation);
	}
	
	private void AddSubBorder(int index) {
		Border s = Instantiate(borderPrefab) as Border;
		s.transform.parent = transform;
		borders[index] = s;
	}
	
	/**
	 * Determines the four border frames to use based on which plot this sits on
	 * and which plots surround it.
	 */
	private void CalculateFrames() {
		Plot center = Level.Field().NearestPlot(transform.position);
		// Each triple runs edge neighbour, diagonal, edge neighbour going clockwise, and
		// neighbouring triples share an edge plot: west is W, NW, N; north is N, NE, E; east is E,
		// SE, S; south is S, SW, W.
		Plot[] west = new Plot[]{ Level.Field().GetPlot(center.X-1, center.Y), Level.Field().GetPlot(center.X-1, center.Y+1), Level.Field().GetPlot(center.X, center.Y+1) };
		Plot[] north = new Plot[]{ west[2], Level.Field().GetPlot(center.X+1, center.Y+1), Level.Field().GetPlot(center.X+1, center.Y) };
		Plot[] east = new Plot[]{ north[2], Level.Field().GetPlot(center.X+1, center.Y-1), Level.Field().GetPlot(center.X, center.Y-1) };
		Plot[] south = new Plot[]{ east[2], Level.Field().GetPlot(center.X-1, center.Y-1), west[0] };
		
		frames[0] = CalculateFrame(west);
		frames[1] = CalculateFrame(north);
		frames[2] = CalculateFrame(east);
		frames[3] = CalculateFrame(south);
	}
	
	/// <summary>
	/// Packs three flags into a frame from 0 to 7: 4 for the first plot, 2 for the diagonal and 1
	/// for the last, each set when that plot is missing or unrevealed. Example: revealed,
	/// off-field, unrevealed gives 0+2+1 = 3.
	/// </summary>
	private int CalculateFrame(Plot[] plots) {
		int frame = 0;
		if (plots[0] == null || !plots[0].isRevealed) {
			frame += 4;
		}
		if (plots[1] == null || !plots[1].isRevealed) {
			frame += 2;
		}
		if (plots[2] == null || !plots[2].isRevealed) {
			frame += 1;
		}
		return frame;
	}
}
