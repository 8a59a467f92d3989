/*
 * Groups level segments into a list and hands them out in one of three orders fixed at
 * construction: as stored, as a random permutation, or as independent random picks. Callers build
 * a pattern with the constructor and AddSegment, or take a static preset, then foreach over it.
 * Each foreach restarts the iterator and makes fresh random draws. Length sums the stored
 * segments, so in Random mode the segments actually yielded may add up to a different total.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelSegmentPattern : IEnumerable<LevelSegment>
{
	/// <summary>
	/// Linear yields segments in insertion order, Shuffle yields each exactly once in random order,
	/// and Random yields Count picks with replacement, so a segment may repeat or be skipped.
	/// </summary>
	public enum Type { Linear, Shuffle, Random };
	/// <summary>
	/// Set only by the constructor, so a pattern's order mode cannot change afterwards.
	/// </summary>
	Type type;
	public List<LevelSegment> segments;
	
	public LevelSegmentPattern( Type type )
	{
		this.type = type;
		segments = new List<LevelSegment>();
	}
	
	/// <summary>
	/// The non-generic enumerator forwards to the generic iterator, so both follow the same order
	/// mode.
	/// </summary>
	IEnumerator IEnumerable.GetEnumerator ()
	{
		return GetEnumerator();
	}
	
	public void AddSegment( LevelSegment s )
	{
		segments.Add( s );
	}
	
	/// <summary>
	/// Adds up each segment's length field, and an empty pattern gives 0; segments of lengths 10,
	/// 10 and 5 give 25.
	/// </summary>
	public int Length()
	{
		int length = 0;
		foreach( LevelSegment s in segments )
		{
			length += s.length;
		}
		
		return length;
	}
	
	/// <summary>
	/// Nothing here runs until the first MoveNext, and the list is read at that point rather than
	/// when the enumerator is created.
	/// </summary>
	public IEnumerator<LevelSegment> GetEnumerator()
	{
		switch( type )
		{
			case Type.Linear :
				foreach( LevelSegment segment in segments )
				{
					yield return segment;
				}
				break;
			case Type.Random :
				// Loops Count times so the output is as long as the list, but each pick is
				// independent of the others.
				for( int i = 0; i < segments.Count; i++ )
				{
					// UnityEngine's integer Random.Range excludes the upper bound, so r is always
					// a valid index; with three segments, a run of picks such as 2, 2, 0 is
					// possible.
					int r = Random.Range( 0, segments.Count );
					yield return segments[r];
				}
				break;
			case Type.Shuffle :
				// Shuffles a copy because Shuffle empties the list it is given; passing segments
				// directly would clear the pattern.
				foreach( LevelSegment segment in Shuffle( new List<LevelSegment>( segments ) ) )
				{
					yield return segment;
				}
				break;
		}
	}
	
	/// <summary>
	/// Repeatedly takes a random remaining index, appends that element to the output and removes it
	/// from the input. Every element appears exactly once, and the argument ends up empty.
	/// </summary>
	static List<LevelSegment> Shuffle( List<LevelSegment> list )
	{
		List<LevelSegment> shuffled = new List<LevelSegment>();
		while( list.Count > 0 )
		{
			int r = Random.Range( 0, list.Count );
			shuffled.Add( list[r] );
			list.RemoveAt( r );
		}
		
		return shuffled;
	}
	
	/// <summary>
	/// Every preset below uses Linear order, so its segments come out exactly in the order they are
	/// added.
	/// </summary>
	public static LevelSegmentPattern EasyMines()
	{
		LevelSegmentPattern pattern = new LevelSegmentPattern( Type.Linear );
		pattern.AddSegment( new LevelSegment( 10, 6, 10, 0.1f, 0.11f, 1, 0.5f, LevelSegment.Kind.Gradient, 0 ) );
		return pattern;
	}
	
	public static LevelSegmentPattern MineFlowShallow()
	{
		LevelSegmentPattern pattern = new LevelSegmentPattern( Type.Linear );
		pattern.AddSegment( new LevelSegment( 5, 6, 10, 0.1f, 0.5f, 0.1f, 0.5f, LevelSegment.Kind.Gradient, 0 ) );
		pattern.AddSegment( new LevelSegment( 5, 6, 10, 0.1f, 0.11f, 0.5f, 0.5f, LevelSegment.Kind.Gradient, 0 ) );
		pattern.AddSegment( new LevelSegment( 5, 6, 10, 0.1f, 0.11f, 1, 0.5f, LevelSegment.Kind.Gradient, 0 ) );
		pattern.AddSegment( new LevelSegment( 5, 6, 10, 0.1f, 1f, 0.5f, 0.5f, LevelSegment.Kind.Gradient, 0 ) );
		return pattern;
	}

	public static LevelSegmentPattern MineFlowDeep()
	{
		LevelSegmentPattern pattern = new LevelSegmentPattern( Type.Linear );
		pattern.AddSegment( new LevelSegment( 10, 6, 10, 0.1f, 0.5f, 0.1f, 0.5f, LevelSegment.Kind.Gradient, 0 ) );
		pattern.AddSegment( new LevelSegment( 10, 6, 10, 0.1f, 0.11f, 0.5f, 0.5f, LevelSegment.Kind.Gradient, 0 ) );
		pattern.AddSegment( new LevelSegment( 10, 6, 10, 0.1f, 0.11f, 1, 0.5f, LevelSegment.Kind.Gradient, 0 ) );
		pattern.AddSegment( new LevelSegment( 10, 6, 10, 0.1f, 1f, 0.5f, 0.5f, LevelSegment.Kind.Gradient, 0 ) );
		return pattern;
	}
	
	public static LevelSegmentPattern OccasionalZombie()
	{
		LevelSegmentPattern pattern = new LevelSegmentPattern( Type.Linear );
		pattern.AddSegment( new LevelSegment( 10, 6, 10, 0.1f, 0.11f, 1f, 0.5f, LevelSegment.Kind.Gradient, 0 ) );
		pattern.AddSegment( new LevelSegment( 10, 6, 10, 0.1f, 0.11f, 1f, 0.5f, LevelSegment.Kind.Gradient, 0 ) );
		pattern.AddSegment( new LevelSegment( 10, 6, 10, 0.1f, 0.11f, 1f, 0.5f, LevelSegment.Kind.Gradient, 3 ) );
		return pattern;
	}
	
	public static LevelSegmentPattern OccasionalHardZombie()
	{
		LevelSegmentPattern pattern = new LevelSegmentPattern( Type.Linear );
		pattern.AddSegment( new LevelSegment( 10, 6, 10, 0.1f, 0.5f, 1f, 0.5f, LevelSegment.Kind.Gradient, 0 ) );
		pattern.AddSegment( new LevelSegment( 10, 6, 10, 0.1f, 0.5f, 1f, 0.5f, LevelSegment.Kind.Gradient, 0 ) );
		pattern.AddSegment( new LevelSegment( 10, 6, 10, 0.1f, 2f, 0.5f, 0.5f, LevelSegment.Kind.Gradient, 3 ) );
		return pattern;
	}
	
	public static LevelSegmentPattern ZombieLicious()
	{
		LevelSegmentPattern pattern = new LevelSegmentPattern( Type.Linear );
		pattern.AddSegment( new LevelSegment( 10, 4, 10, 3, 1, 0.1f, 1, LevelSegment.Kind.Gradient, 0 ) );
		return pattern;
	}
	
	public static LevelSegmentPattern FatPath()
	{
		LevelSegmentPattern pattern = new LevelSegmentPattern( Type.Linear );
		pattern.AddSegment( new LevelSegment( 5, 4, 6, 0.1f, 0.1f, 0.1f, 1, LevelSegment.Kind.Gradient, 0 ) );
		pattern.AddSegment( new LevelSegment( 10, 12, 14, 0.1f, 0.1f, 1, 0f, LevelSegment.Kind.Gradient, 0 ) );
		pattern.AddSegment( new LevelSegment( 10, 4, 6, 0.1f, 0.1f, 0.5f, 0f, LevelSegment.Kind.Gradient, 0 ) );
		pattern.AddSegment( new LevelSegment( 5, 4, 6, 3, 1f, 0.1f, 1, LevelSegment.Kind.Gradient, 0 ) );
		return pattern;
	}
	
	public static LevelSegmentPattern WideAlternating()
	{
		LevelSegmentPattern pattern = new LevelSegmentPattern( Type.Linear );
		pattern.AddSegment( new LevelSegment( 15, 6, 10, 0.5f, 0.65f, 0.6f, 1, LevelSegment.Kind.Gradient, 0 ) );
		pattern.AddSegment( new LevelSegment( 15, 6, 10, 0.5f, 0.65f, 0.6f, 1, LevelSegment.Kind.Gradient, 0 ) );
		pattern.AddSegment( new LevelSegment( 10, 4, 6, 1, 1, 0.1f, 1, LevelSegment.Kind.Gradient, 0 ) );
		pattern.AddSegment( new LevelSegment( 10, 4, 6, 1, 1, 0.1f, 1, LevelSegment.Kind.Gradient, 0 ) );
		pattern.AddSegment( new LevelSegment( 10, 4, 6, 0.2f, 1, 0.1f, 1, LevelSegment.Kind.Gradient, 0 ) );
		return pattern;
	}
	
	public static LevelSegmentPattern ZombieWave()
	{
		LevelSegmentPattern pattern = new LevelSegmentPattern( Type.Linear );
		pattern.AddSegment( new LevelSegment( 10, 6, 10, 0.1f, 0.6f, 1, 0.5f, LevelSegment.Kind.Gradient, 3 ) );
		return pattern;
	}		
}
