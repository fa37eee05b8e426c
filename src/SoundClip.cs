using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

public class SoundClip
{
    
    // _TRACKS_ :  List of waves that this clip will access to play from.
    // _TAGS_ :  Tags that identify this particular clip.  Not really needed but may want to search for various clips using them
    // _TYPE_ :  See SoundClipType.
    // _IGNORER_GLOBAL_LIMIT_ : If there are multiple instances of the same clip playing, do we ignore the limit or not.

    /// <summary>
    /// The sound clip identifier.
    /// </summary>
    public string m_clip_id;    
    /// <summary>
    /// The tracks.
    /// </summary>
    public List<AudioClip> m_tracks;
    /// <summary>
    /// The tags.
    /// </summary>
    public string [] m_tags;
    /// <summary>
    /// The type.
    /// </summary>
    public SoundClipType m_type;
    /// <summary>
    /// The m ignore global limit.
    /// </summary>
    public bool m_ignore_global_limit;


    public SoundClip(){}

    /// <summary>
    /// Gets the audio asset.  Takes the list of tracks, randomly picks one, and uses that one.  Convenience for wavs with multiple phrasings
    /// or multiple sources with the same trigger.
    /// </summary>
    /// <returns>The audio asset.</returns>
    public AudioClip GetAudioAsset()
    {
        if( m_tracks.Count > 0 )
        {
            try 
            {
                int trackid = UnityEngine.Random.Range (0, m_tracks.Count);
                return m_tracks[trackid];
            } 
            catch (Exception e) 
            {
                Debug.Log(string.Format("SoundClip Exception = {0}", e));
                return null;
            }
        }
        return null;
    }

    /// <summary>
    /// From XML.  Fills an object from an XML element.  Currently fills the id, phrases, and tags.
    /// </summary>
    /// <returns><c>true</c>, if XML succeeded, <c>false</c> otherwise.</returns>
    /// <param name="xml">Xml element to deserialize from.</param>
    public bool FromXML(XElement xml)
    {
        if (xml.Attribute("id") != null)
        {
            m_clip_id = xml.Attribute("id").Value;
        }
        else
        {
            return false;
        }
        XElement val = XMLHelper.GetElement( "wavs", xml );
        if ( val != null )
        {
            string [] parts = val.Value.Split(',');
            m_tracks = new List<AudioClip>();
            foreach( string track in parts )
            {
                if( track != string.Empty && track != " " )
                {
                    m_tracks.Add( ResourceManager.GetResource ( track.Trim() ) as AudioClip );
                }
                else
                {
                    m_tracks.Add( null ); 
                }
            }         
        }
        else
        {
            return false;
        }
        val = XMLHelper.GetElement("tags", xml);
        if (val != null) 
        {
            m_tags = Array.ConvertAll(val.Value.Split (','), t => t.Trim());
        }
        else
        {
            return false;
        }
        val = XMLHelper.GetElement("type", xml );
        if( val != null )
        {
            if( val.Value == "music" || val.Value == "bgm" )
            {
                m_type = SoundClipType.MUSIC;
            }
            else
            {
                m_type = SoundClipType.SOUND;
            }
        }
        else
        {
            m_type = SoundClipType.SOUND;
        }
        val = XMLHelper.GetElement("nolimit", xml);
        if (val != null) 
        {
            if( val.Value == "y" || val.Value  == "yes" || val.Value == "true" )
            {
                m_ignore_global_limit = true;
            }
            else
            {
                m_ignore_global_limit = false;
            }
            
        } 
        else 
        {
            m_ignore_global_limit = false;
        }
        return true;
    }
}
