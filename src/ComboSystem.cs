/*
 * Turns gameplay events into combo counters, bonus sparkles and popup announcements. Zombie kills
 * and sparkle grabs each raise their own multiplier, which Update sets back to zero once its
 * timeout passes without a new event. Each raise spawns multiplier minus one sparkles at the
 * nearest plot. Progress, distance and mine reports are compared with the best value seen so far,
 * so each threshold shows its popup only on the call that first crosses it. A debug overlay shows
 * the counters.
 */
using UnityEngine;

public class ComboSystem : MonoBehaviour
{
	public ComboEffect comboPrefab;
	
	public float sparkleComboTimeout = 2f;
	int sparkleComboMultiplier = 0;
	float sparkleEndTime = 0;
	
	public float numberComboTimeout = 2f;
	int numberComboMultiplier = 0;
	float numberEndTime = 0;
	int lastMineCount = 0;
	
	public float zombieComboTimeout = 2f;
	int zombieComboMultiplier = 0;
	float zombieEndTime = 0;
    float lastPercent = 0;
    /// <summary>
    /// Starts above every distance threshold until SetStartingDistance replaces it.
    /// </summary>
    int lastDistanceRemaining = 9999999;
	
    public void Update()
    {
		// Each end time is pushed back by every new event of its kind, so a multiplier survives
		// only while events keep arriving within the timeout.
		if( Time.time > zombieEndTime )
		{
			zombieComboMultiplier = 0;
		}
		if( Time.time > sparkleEndTime )
		{
			sparkleComboMultiplier = 0;
		}
		if( Time.time > numberEndTime )
		{
			numberComboMultiplier = 0;
		}
		
        if( Level.CHEATS && Input.GetKeyDown( KeyCode.Y ) )
        {
            // The cheat spawns a popup without calling Set, so no text is assigned and no bounce
            // starts.
            Instantiate( comboPrefab, Level.Player().transform.position, Quaternion.identity );
        }
    }
	
    public void OnGUI()
    {
        if( !Level.DEBUGGUI )
            return;
            
        GUI.Box( new Rect( 0, Screen.height * 0.5f, 150, 20 ), "ZM:" + zombieComboMultiplier );
        GUI.Box( new Rect( 0, Screen.height * 0.5f + 20, 150, 20 ), "Zt:" + Mathf.Max( zombieEndTime - Time.time, 0 ) );
        
        GUI.Box( new Rect( 0, Screen.height * 0.5f + 40, 150, 20 ), "SM:" + sparkleComboMultiplier );
        GUI.Box( new Rect( 0, Screen.height * 0.5f + 60, 150, 20 ), "St:" + Mathf.Max( sparkleEndTime - Time.time, 0 ) );
        
        GUI.Box( new Rect( 0, Screen.height * 0.5f + 80, 150, 20 ), "NM:" + numberComboMultiplier );
        GUI.Box( new Rect( 0, Screen.height * 0.5f + 100, 150, 20 ), "Nt:" + Mathf.Max( numberEndTime - Time.time, 0 ) );

        GUI.Box( new Rect( 0, Screen.height * 0.5f + 140, 150, 20 ), "Mf:" + Statistics.LevelGet( IntStat.minesFlagged ) );
        GUI.Box( new Rect( 0, Screen.height * 0.5f + 160, 150, 20 ), "Mr:" + Statistics.LevelGet( IntStat.minesRevealed ) );
        GUI.Box( new Rect( 0, Screen.height * 0.5f + 180, 150, 20 ), "Md:" + Statistics.LevelGet( IntStat.minesDetonated ) );
        
    }
    
    void ShowCombo( Vector3 location, ComboEffect.Kind kind, string val )
    {
        ComboEffect ce = (ComboEffect) Instantiate( comboPrefab, location, Quaternion.identity );
        ce.Set( kind, val );
    }
    
    public void PercentProgress( float percent )
    {
        // Only the first matching branch fires per call. A jump from 0.2 to 0.8 shows just the 25%
        // message, and because lastPercent then becomes 0.8, the 50% and 75% messages never
        // appear.
        if( lastPercent < 0.25f && percent >= 0.25f )
        {
            ShowCombo( Level.Player().transform.position, ComboEffect.Kind.Text, "On Your Way!\n25% complete" );
        }
        else if( lastPercent < 0.5f && percent >= 0.5f )
        {
            ShowCombo( Level.Player().transform.position, ComboEffect.Kind.Text, "Making Progress!\n50% complete" );
        }
        else if( lastPercent < 0.75f && percent >= 0.75f )
        {
            ShowCombo( Level.Player().transform.position, ComboEffect.Kind.Text, "Almost There!\n75% complete" );
        }
        else if( lastPercent < 1.0f && percent >= 1.0f )
        {
            ShowCombo( Level.Player().transform.position, ComboEffect.Kind.Text, "You Made It!" );
        }
        lastPercent = Mathf.Max( lastPercent, percent );
    }
    
    public void SetStartingDistance( int distanceRemaining )
    {
        lastDistanceRemaining = distanceRemaining;
        // This popup is placed at the world origin, not at the player.
        ShowCombo( Vector3.zero, ComboEffect.Kind.Progress, distanceRemaining + " Meters To Go" );
    }
    
    public void DistanceRemainingProgress( int distanceRemaining )
    {
        // Thresholds are tested from the smallest upward, so a call that passes several announces
        // only once. Going from 120 to 20 shows "20 Meters To Go" and marks 25 through 110 as
        // already passed.
        if( lastDistanceRemaining > 10 && distanceRemaining <= 10 )
        {
            ShowCombo( Level.Player().transform.position, ComboEffect.Kind.Progress, distanceRemaining + " Meters To Go" );
        }
        else if( lastDistanceRemaining > 25 && distanceRemaining <= 25 )
        {
            ShowCombo( Level.Player().transform.position, ComboEffect.Kind.Progress, distanceRemaining + " Meters To Go" );
        }
        else if( lastDistanceRemaining > 50 && distanceRemaining <= 50 )
        {
            ShowCombo( Level.Player().transform.position, ComboEffect.Kind.Progress, distanceRemaining + " Meters To Go" );
        }
        else if( lastDistanceRemaining > 80 && distanceRemaining <= 80 )
        {
            ShowCombo( Level.Player().transform.position, ComboEffect.Kind.Progress, distanceRemaining + " Meters To Go" );
        }
        else if( lastDistanceRemaining > 110 && distanceRemaining <= 110 )
        {
            ShowCombo( Level.Player().transform.position, ComboEffect.Kind.Progress, distanceRemaining + " Meters To Go" );
        }
        
        lastDistanceRemaining = Mathf.Min( lastDistanceRemaining, distanceRemaining );
    }
	
	public void ZombieKill( Vector3 location )
	{
		zombieComboMultiplier++;
		zombieEndTime = Time.time + zombieComboTimeout;
        // The first kill in a chain spawns no extra sparkles and no popup. The third kill within
        // the timeouts spawns two sparkles and shows "Zombie x3".
        Bonus( location, zombieComboMultiplier );
        if( zombieComboMultiplier > 1 )
        {
            ShowCombo( location, ComboEffect.Kind.Kill, "\nZombie x" + zombieComboMultiplier );
        }
        Statistics.Max( IntStat.zombiesKilledInARow, zombieComboMultiplier );
	}

	public void SparkleGrab( Vector3 location )
	{
		sparkleComboMultiplier++;
		sparkleEndTime = Time.time + sparkleComboTimeout;
        Bonus( location, sparkleComboMultiplier );
	}
	
	public void MineFlag( Vector3 location )
	{
		// This uses the level's cleared-mine count. The thresholds are 5, 10, 20 and 35, then
		// every multiple of 25 from 50 on, and each one is announced once. Going from 48 to 51
		// announces, because floor(48/25) = 1 is below floor(51/25) = 2.
		int x = Statistics.LevelGet( IntStat.minesCleared );
		
        if( lastMineCount < 5 && x >= 5 )
        {
            ShowCombo( location, ComboEffect.Kind.Flag, "" + x );
        }
        else if( lastMineCount < 10 && x >= 10 )
        {
            ShowCombo( location, ComboEffect.Kind.Flag, "" + x );
        }
        else if( lastMineCount < 20 && x >= 20 )
        {
            ShowCombo( location, ComboEffect.Kind.Flag, "" + x );
        }
        else if( lastMineCount < 35 && x >= 35 )
        {
            ShowCombo( location, ComboEffect.Kind.Flag, "" + x );
        }
        else if( x >= 50 && Mathf.Floor( lastMineCount / 25f ) < Mathf.Floor( x / 25f ) )
        {
            ShowCombo( location, ComboEffect.Kind.Flag, "" + x );
        }

        lastMineCount = Mathf.Max( lastMineCount, x );
	}

    void Bonus( Vector3 location, int multiplier )
    {
        // Spawn a bunch of sparkles to indicate the bonus number of tokens
        Plot plot = Level.Field().NearestPlot( location );
        plot.SpawnSparkles( multiplier-1 );
    }
}
