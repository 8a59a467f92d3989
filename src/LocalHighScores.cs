/*
 * Keeps up to ten name and score pairs in PlayerPrefs, ordered highest first. Start loads them.
 * SubmitScore adds an entry, sorts, trims the lowest and writes every slot back. GetScores returns
 * a new list, so callers cannot reorder the stored one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ScoreEntry
{
    public int score;
    public string name;
}

public class LocalHighScores : MonoBehaviour
{    
    const int totalNumScores = 10;
    
    List<ScoreEntry> scores;
    
    void Start()
    {
        scores = new List<ScoreEntry>();
        LoadScores();
    }
    
    void Update()
    {
                
    }

    public List<ScoreEntry> GetScores()
    {
        return new List<ScoreEntry>( scores );
    }
        
    public void SubmitScore( string name, int score )
    {
        ScoreEntry entry = new ScoreEntry();
        entry.name = name;
        entry.score = score;
        
        scores.Add( entry );
        
        SortScores();
        
        // Each call adds one entry, so dropping the last entry after sorting keeps the count at
        // ten; a score below all ten is discarded at once.
        if( scores.Count > totalNumScores )
            scores.RemoveAt( scores.Count-1 );

        for( int i = 0; i < scores.Count; i++ )
        {
            string key = "HighScore" + i;
            string nameKey = "HighScoreName" + i;
            PlayerPrefs.SetInt( key, scores[i].score );
            PlayerPrefs.SetString( nameKey, scores[i].name );
        }
    }
    
    void LoadScores()
    {
        for( int i = 0; i < totalNumScores; i++ )
        {
            string key = "HighScore" + i;
            string nameKey = "HighScoreName" + i;
            // Loading stops at the first missing name key, so any slots after a gap are ignored.
            if( PlayerPrefs.HasKey( nameKey ) )
            {
                ScoreEntry entry = new ScoreEntry();
                entry.score = PlayerPrefs.GetInt( key );
                entry.name = PlayerPrefs.GetString( nameKey );
                
                scores.Add( entry );            
            }
            else
                break;
        }
        
        SortScores();
    }
    
    void SortScores()
    {
        scores.Sort(( ScoreEntry a, ScoreEntry b ) => 
                    {
                        return b.score.CompareTo( a.score );
                    }
        );
    }
}
