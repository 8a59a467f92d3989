/*
 * Shows a floating text popup, optionally with a model, that announces a combo or progress event.
 * Awake re-parents the popup under a new parent object that faces the camera. Set fills both text
 * meshes, picks a model by kind and starts the bounce. Static timing fields are shared by every
 * instance, so popups created close together are staggered by delayTime and play successively
 * later combo sounds. The parent, not this object, is the one moved, rotated and finally
 * destroyed.
 */
using UnityEngine;
using System.Collections;

public class ComboEffect : MonoBehaviour
{
    public enum Kind
    {
        Flag = 0,
        Kill,
        Progress,
        Text,
    }
    
    public AudioClip[] comboSounds;
    static int lastComboSoundIndex;
    static float lastComboSoundTime;
    
    public AudioClip progressSound;
    
    public GameObject flagModel;
    public GameObject progressModel;
    public GameObject killModel;
    
    GameObject model;

    TextMesh mainText;
    TextMesh shadowText;
    
    Kind kind;
    
    public float delayTime = 0.3f;


    
    static float lastStartTime = 0;
    
    void Awake()
    {
        // The parent sits at the spawn point and takes the camera's rotation, and this object is
        // placed 1.5 above it. Moving the parent therefore carries the text and any model with it.
        GameObject parent = new GameObject( "ComboParent" );
        parent.transform.position = transform.position;
        transform.parent = parent.transform;
        parent.transform.rotation = Camera.main.transform.rotation;
        transform.position = parent.transform.position + new Vector3( 0, 1.5f, 0 );
        
        mainText = GetComponent<TextMesh>();
        shadowText = transform.GetChild( 0 ).GetComponent<TextMesh>();
    }
    
    public void Set( Kind kind, string text )
    {
        this.kind = kind;
        mainText.text = text;
        shadowText.text = text;
        
        // Kind.Text gets no model, so model stays null and the renderer steps below skip it.
        if( kind == Kind.Flag )
        {
            model = (GameObject) Instantiate( flagModel );
        }
        else if( kind == Kind.Kill )
        {
            model = (GameObject) Instantiate( killModel );
        }
        else if( kind == Kind.Progress )
        {
            model = (GameObject) Instantiate( progressModel );
        }
        
        if( model != null )
        {
            model.transform.parent = transform;
            model.transform.localPosition = new Vector3( 0, 0, 0.2f );
        }
        
        StartCoroutine( BounceOnce() );
    }
    
    IEnumerator BounceOnce()
    {
        // the effects appear too quickly, so we punctuate them in time here
        float startTime = Mathf.Max( Time.time, lastStartTime + delayTime );
        // For example, with delayTime 0.3, three popups created at time 10 start at 10, 10.3 and
        // 10.6. Each stays hidden for its own initialDelay.
        lastStartTime = startTime;
        float initialDelay = startTime - Time.time;
        
        renderer.enabled = false;
        shadowText.renderer.enabled = false;
        if( model != null )
        {
            model.renderer.enabled = false;
        }
        
        yield return new WaitForSeconds( initialDelay );
        
        AudioSource.PlayClipAtPoint( comboSounds[NextComboSoundIndex()], transform.position );
        renderer.enabled = true;
        shadowText.renderer.enabled = true;
        if( model != null )
        {
            model.renderer.enabled = true;
            AnimatedSpriteSheet ass = model.GetComponent<AnimatedSpriteSheet>();
            if( ass != null )
            {
                ass.PlayAnimation( 1 );
                ass.PlayAnimation( 0 );
            }
        }
        
        float bounceDuration = 0.3f;
        float t = 0;
        // t runs from 0 to 1 over bounceDuration seconds and sets the parent's world y along a
        // half sine, peaking at 0.25 when t is 0.5. Afterward y is set to exactly 0.
        while( t < 1 )
        {
            transform.parent.position = new Vector3( transform.parent.position.x, Mathf.Sin( t * Mathf.PI ) * 0.25f, transform.parent.position.z );
            t += Time.deltaTime / bounceDuration;
            yield return null;
        }
        transform.parent.position = new Vector3( transform.parent.position.x, 0, transform.parent.position.z );
        
        float holdDuration = 1.5f;
        yield return new WaitForSeconds( holdDuration );
        
        // Destroying the parent also removes this object and the model, since both are its
        // children.
        Destroy( transform.parent.gameObject );
    }
    
    IEnumerator Swoosh()
    {
        // the effects appear too quickly, so we punctuate them in time here
        float startTime = Mathf.Max( Time.time, lastStartTime + delayTime );
        lastStartTime = startTime;
        float initialDelay = startTime - Time.time;
        
        renderer.enabled = false;
        shadowText.renderer.enabled = false;
        
        yield return new WaitForSeconds( initialDelay );
        
        AudioSource.PlayClipAtPoint( comboSounds[NextComboSoundIndex()], transform.position );
        renderer.enabled = true;
        shadowText.renderer.enabled = true;
        
        float rotation = 90;
        float factor = 0.8f;
        
        Quaternion upright = transform.parent.rotation;
        transform.parent.RotateAroundLocal( Vector3.forward, 90 );
        Quaternion rightwards = transform.parent.rotation;
        
        // The angle shrinks by a factor of 0.8 each frame (90, 72, 57.6, and so on), so the swing
        // eases into upright.
        while( rotation > 0.01f )
        {
            transform.parent.rotation = Quaternion.Slerp( upright, rightwards, rotation/90 );
            rotation *= factor;
            yield return null;
        }
        transform.parent.rotation = upright;
        
        yield return new WaitForSeconds( 1 );
        
        transform.parent.RotateAroundLocal( Vector3.forward, -90 );
        Quaternion leftwards = transform.parent.rotation;
        // Inverting the factor to 1.25 makes the exit angle grow from -0.01 toward -90, so it
        // starts slow and speeds up.
        factor = 1.0f/factor;
        rotation = -0.01f;
        while( rotation > -90 )
        {
            transform.parent.rotation = Quaternion.Slerp( upright, leftwards, rotation/-90 );
            rotation *= factor;
            yield return null;
        }
        
        Destroy( transform.parent.gameObject );
    }
    
    int NextComboSoundIndex()
    {
        // If more than two seconds have passed since the last combo sound, it restarts at the
        // first clip. Otherwise the index rises by one and stops at the last clip: with 4 clips,
        // quick calls give 0, 1, 2, 3, 3.
        if( lastComboSoundTime < (Time.time - 2) )
        {
            lastComboSoundIndex = 0;
        }
        else
        {
            lastComboSoundIndex = Mathf.Min( lastComboSoundIndex+1, comboSounds.Length-1 );
        }
        lastComboSoundTime = Time.time;
        return lastComboSoundIndex;
    }
}
