/*
 * Pairs an AudioSource with the string identifier of its clip.
 */
using UnityEngine;

public class SourceClipPair  
{
    public AudioSource m_source;
    public string m_clip;
    
    public SourceClipPair( AudioSource source, string clip )
    {
        m_source = source;
        m_clip = clip;
    }
}
