/*
 * A single music player that persists across scene loads; a later copy finds the first by name and
 * destroys itself. PlaySong and StopSong only record the requested track and whether music is
 * stopped. Update compares these, and the music option, with the state it last acted on; on any
 * difference it stops the audio and tries to start the requested clip. Puzzle and speed tracks are
 * loaded as Ogg Vorbis from files next to the game data, each loaded once and kept.
 */
using UnityEngine;

public class Maestro : MonoBehaviour
{
    public enum Kind
    {
        Menu = 0,
        Puzzle,
        Speed,
    }
    
    public string puzzleMusicFilename;
    public string speedMusicFilename;
    public AudioClip menuLoop;
    
    WWW puzzleAudioLoader;
    WWW speedAudioLoader;
	
	Kind currentKind;
    Kind previousKind;
	bool choked;
    bool wasChoked;
    bool wasEnabled;

	void Awake()
	{
		name = "MaestroWannabe";
		
		if( GameObject.Find( "TheMaestro" ) != null )
		{
			Debug.Log( "Found a maestro, destroying this new one." );
			Destroy( gameObject );
			return;
		}
		
		Debug.Log( "I am the maestro!!" );
		name = "TheMaestro";
		DontDestroyOnLoad(gameObject);

        // This starts as the opposite of the music option, so the first Update detects a change
        // and starts the requested song.
        wasEnabled = !OptionsMenu.MusicEnabled;
	}
	
	public void PlaySong( Kind kind )
	{
		currentKind = kind;
		choked = false;
	}
	
	public void StopSong()
	{
		choked = true;
	}

    void LoadSong( Kind kind )
    {
		string path = Application.dataPath;
		// A plain filesystem path is turned into a file URL for WWW; a path that already has a
		// scheme is used as it is.
		if( !path.Contains( "://" ) )
			path = "file:///" + path.TrimStart( '/' );
		
		if( kind == Kind.Puzzle )
		{
	        if( puzzleAudioLoader == null )
	        {
	            Debug.Log( "Attempting to load music: " + path + "/" + puzzleMusicFilename );
	            puzzleAudioLoader = new WWW( path + "/" + puzzleMusicFilename );            
	        }
	        else
	        {
	            Debug.Log( "Music is already loaded, restarting it." );	            
	        }			
		}
		else if( kind == Kind.Speed )
		{
	        if( speedAudioLoader == null )
	        {
	            Debug.Log( "Attempting to load music: " + path + "/" + speedMusicFilename );
	            speedAudioLoader = new WWW( path + "/" + speedMusicFilename );            
	        }
	        else
	        {
	            Debug.Log( "Music is already loaded, restarting it." );		            
	        }						
		}
    }

    void Update()
    {
        bool configurationChanged = currentKind != previousKind
            || wasEnabled != OptionsMenu.MusicEnabled
            || wasChoked != choked;
        
        if( configurationChanged )
        {
            audio.Stop();                        
            // wasChoked is updated immediately, so a stop takes effect in a single pass, while a
            // song change keeps retrying until its clip starts.
            wasChoked = choked;
            
            if( OptionsMenu.MusicEnabled && !choked )
            {
                if( currentKind == Kind.Puzzle )
                {                    
            		if( puzzleAudioLoader == null )
            			LoadSong( Kind.Puzzle );
            		
            		// Until the download finishes, previousKind and wasEnabled stay unchanged, so
            		// the next frame detects the change again and repeats this check until the
            		// clip can play.
            		if( puzzleAudioLoader.isDone && puzzleAudioLoader.error == null && !audio.isPlaying )
            		{
            			audio.clip = puzzleAudioLoader.oggVorbis;
            			audio.Play();
            			previousKind = Kind.Puzzle;
            			wasEnabled = OptionsMenu.MusicEnabled;
            		}
                }
                else if( currentKind == Kind.Speed )
                {                    
            		if( speedAudioLoader == null )
            			LoadSong( Kind.Speed );
            		
            		if( speedAudioLoader.isDone && speedAudioLoader.error == null && !audio.isPlaying )
            		{
            			audio.clip = speedAudioLoader.oggVorbis;
            			audio.Play();
            			previousKind = Kind.Speed;
            			wasEnabled = OptionsMenu.MusicEnabled;
            		}
                }
                else if( currentKind == Kind.Menu && !audio.isPlaying )
                {
                    audio.clip = menuLoop;
                    audio.Play();
                    previousKind = Kind.Menu;
                    wasEnabled = OptionsMenu.MusicEnabled;
                }
            }
            else
            {
                wasEnabled = OptionsMenu.MusicEnabled;
            }
        }
    }
}
