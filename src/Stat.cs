/*
 * Holds a named statistic with an integer value, a float value and three flags that choose where
 * it is reported. The factory overloads set any flags they leave out to false. Submit reports to
 * every enabled destination each time it is called. FinalSubmit sends only the averaged metric.
 * Both send the integer value i.
 */
using UnityEngine;

public class Stat
{
	
	public enum MixType { Max, Min, Set, Sum, Average }
	public string name;
	public int i;
	public float f;
	public bool toKong;
	public bool toPlaytomic;
	public bool toLocal;
	public MixType mixType = MixType.Set;
	
	
	/// <summary>
	/// The flag arguments run kong, local, then playtomic, which is not the order of the fields;
	/// the factories pass them in this argument order.
	/// </summary>
	public Stat( string name, int iVal, float fVal, bool kongVal, bool localVal, bool playtomicVal )
	{
		this.name = name;
		this.i = iVal;
		this.f = fVal;
		this.toKong = kongVal;
		this.toPlaytomic = playtomicVal;
		this.toLocal = localVal;
	}
	
	public static Stat Int( string name, int val, bool kongVal, bool localVal, bool playtomicVal )
	{
		return new Stat( name, val, 0, kongVal, localVal, playtomicVal );
	}
	
	public static Stat Int( string name, int val, bool kongVal, bool localVal )
	{
		return new Stat( name, val, 0, kongVal, localVal, false );
	}
	
	public static Stat Int( string name, int val, bool kongVal )
	{
		return new Stat( name, val, 0, kongVal, false, false );
	}
	
	public static Stat Float( string name, float val, bool kongVal )
	{
		return new Stat( name, 0, val, kongVal, false, false );
	}

	//submit each time this is called
	public void Submit()
	{
		if( toKong )
		{
			Kongregate.SubmitStat( name, i );
		}
		
		if( toLocal )
		{
			Statistics.SaveStat( this );
		}
		
		if( toPlaytomic )
		{
			Playtomic.Log.LevelCounterMetric( name + "_count", GameSettings.l.LEVELID);
		}
	}
	
	//only submit once
	public void FinalSubmit()
	{
		if( toPlaytomic )
		{
			Playtomic.Log.LevelAverageMetric( name + "_average", GameSettings.l.LEVELID, i);
		}
	}

}
