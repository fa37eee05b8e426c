/*
 * Plays sound clips declared in the XML resource GroupA/Audio/audio, with a global cap on tracked
 * sources and a per-tag cap on clips that share a tag. Load must run first: it builds the clip
 * table, the limits and the zeroed tag counters, then applies the player's sound setting.
 * PlaySound records each AudioSource it starts in m_playing_sources and raises the counters of the
 * clip's tags. StopSound and UpdatePlayingSounds undo both steps when a source is stopped,
 * destroyed or no longer playing. A shared volume of 0.75 or 0 is pushed to NGUI and to the
 * tracked sources by TurnSound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;

//
// A Static class used for playing sound clips
//
public static class SoundManager
{
    #region variables

    /// <summary>
    /// Turns a delay in seconds into the sample count that AudioSource.Play expects; for example,
    /// 0.5 s becomes 22050 samples.
    /// </summary>
    private const int SOUND_SAMPLERATE = 44100;
    /// <summary>
    /// Keyed by clip id; the first definition of an id wins.
    /// </summary>
    private static Dictionary<string, SoundClip> m_clips;
    /// <summary>
    /// Only tags listed here are counted or limited.
    /// </summary>
    private static Dictionary<string, int> m_tag_limits;
    /// <summary>
    /// The number of tracked sources now playing a clip with each limited tag; AddToTag raises it
    /// and RemoveFromTag lowers it.
    /// </summary>
    private static Dictionary<string, int> m_tag_count;
    /// <summary>
    /// One entry per AudioSource started by PlaySound; the global limit is checked against this
    /// list's size.
    /// </summary>
    private static List<SourceClipPair> m_playing_sources;

    /// <summary>
    /// int.MaxValue when the limit element is missing or unparsable, which removes the cap.
    /// </summary>
    private static int m_global_limit;

    private const float VOLUME = 0.75f;
    private static float m_globalVolume = 1.0f;

    #endregion variables

    #region functions

    public static void Load()
    {
        // create dictionaries
        m_clips = new Dictionary<string, SoundClip>();
        m_tag_limits = new Dictionary<string, int>();
        m_tag_count = new Dictionary<string, int>();
        m_playing_sources = new List<SourceClipPair>();

        // load xml file
        XDocument doc = XMLHelper.LoadResource(string.Format("Group{0}/{1}", "A", "Audio/audio"));

        // get clips
        IEnumerable<XElement> elements = XMLHelper.GetElements("sounds/sound", doc);
        foreach (XElement element in elements)
        {
            SoundClip sound = new SoundClip();
            // A clip is stored only if FromXML returns true; a later clip with an id that is
            // already present is ignored.
            if (sound.FromXML(element) && m_clips.ContainsKey(sound.m_clip_id) == false)
            {
                m_clips[sound.m_clip_id] = sound;
            }
        }

        // get global limit
        XElement globalEl = XMLHelper.GetElement("sounds/limits/global", doc);
        if (globalEl != null)
        {
            if (!int.TryParse(globalEl.Value, out m_global_limit))
            {
                if (GameManager.DEBUG_ENABLED)
                {
                    EventManager.RaiseOnDebugLog("Could not parse global sound limit, using MAXVALUE");
                }
                m_global_limit = int.MaxValue;
            }
        }
        else
        {
            if (GameManager.DEBUG_ENABLED)
            {
                EventManager.RaiseOnDebugLog("Could not parse global sound limit, using MAXVALUE");
            }
            m_global_limit = int.MaxValue;
        }

        // get tag limits
        elements = XMLHelper.GetElements("sounds/limits/tag", doc);
        foreach (XElement element in elements)
        {
            // Tags lacking an id or count attribute are skipped silently; for a repeated id the
            // first count is kept.
            if (element.Attribute("id") != null && element.Attribute("count") != null)
            {
                if (m_tag_limits.ContainsKey(element.Attribute("id").Value) == false)
                {
                    int temp;
                    if (!int.TryParse(element.Attribute("count").Value, out temp))
                    {
                        if (GameManager.DEBUG_ENABLED)
                        {
                            EventManager.RaiseOnDebugLog("Could not parse value for tag " + element.Attribute("id").Value + ", using MAXVALUE");
                        }
                        // A count that does not parse still registers the tag, but with no
                        // effective cap.
                        temp = int.MaxValue;
                    }
                    m_tag_limits[element.Attribute("id").Value] = temp;
                    // Counters exist only for tags with limits, which is why AddToTag and
                    // RemoveFromTag check for the key.
                    m_tag_count[element.Attribute("id").Value] = 0;
                }
                else
                {
                    if (GameManager.DEBUG_ENABLED)
                    {
                        EventManager.RaiseOnDebugLog("Duplicate sound tag found - " + element.Attribute("id").Value);
                    }
                }
            }
        }

        // update volume
        TurnSound(PlayerData.sound, true);
    }

    /// <summary>
    /// Adds one to the counter of each of the clip's tags that has a limit; other tags are ignored.
    /// </summary>
    public static void AddToTag(SoundClip sound)
    {
        foreach (string s in sound.m_tags)
        {
            if (m_tag_count.ContainsKey(s))
            {
                m_tag_count[s] += 1;
            }
        }
    }


    /// <summary>
    /// Mirror of AddToTag; each decrement has to pair with an earlier increment for the same clip
    /// to keep the counts right.
    /// </summary>
    public static void RemoveFromTag(SoundClip sound)
    {
        foreach (string s in sound.m_tags)
        {
            if (m_tag_count.ContainsKey(s))
            {
                m_tag_count[s] -= 1;
            }
        }
    }

    /// <summary>
    /// Starts the clip on source when the global and tag caps allow it, or when the clip ignores
    /// limits; an unknown clip id or a missing audio asset plays nothing. The volume is set before
    /// any check, even when nothing plays.
    /// </summary>
    public static void PlaySound(AudioSource source, string clip, bool loop = false, bool music = false, float delay = 0)
    {
        // set the source volume
        if (!music && source != null)
        {
            source.volume = m_globalVolume;
        }
        else
        {
            source.volume = 1.0f;
        }

        // first update list of playing sounds
        UpdatePlayingSounds();

        // check global limits
        if (m_clips.ContainsKey(clip))
        {
            SoundClip sound = m_clips[clip];
            AudioClip asset = sound.GetAudioAsset();
            bool limitsPassed = true;

            // Example: with a global limit of 8 and 8 tracked sources, every clip is refused
            // unless it ignores limits; a tracked source being restarted still counts toward the
            // 8.
            if (m_playing_sources.Count >= m_global_limit)
            {
                limitsPassed = false;
            }

            if (limitsPassed)
            {
                // Example: a tag "hit" with a count limit of 3 and three tracked "hit" clips
                // refuses a fourth.
                foreach (string s in sound.m_tags)
                {
                    // a tag without a limit entry does not limit the clip
                    if (m_tag_limits.ContainsKey(s) && m_tag_count[s] >= m_tag_limits[s])
                    {
                        limitsPassed = false;
                        break;
                    }
                }
            }

            // m_ignore_global_limit lets the clip bypass the tag caps as well as the global one.
            if (limitsPassed || sound.m_ignore_global_limit)
            {
                if (asset != null)
                {
                    // play the sound
                    source.clip = asset;
                    source.loop = loop;
                    // The delay is passed to Play as a number of samples at 44100 Hz.
                    source.Play((ulong)(delay * SOUND_SAMPLERATE));

                    bool shouldAdd = false;

                    // A source that is already tracked is reused: its old clip's tag counts are
                    // released and the entry now names the new clip, so PlaySound never adds a
                    // second entry for it.
                    foreach (SourceClipPair pair in m_playing_sources)
                    {
                        if (pair.m_source == source)
                        {
                            RemoveFromTag(m_clips[pair.m_clip]);
                            pair.m_clip = clip;
                            shouldAdd = true;
                        }
                    }

                    if (!shouldAdd)
                    {
                        m_playing_sources.Add(new SourceClipPair(source, clip));
                    }

                    // add to tags
                    AddToTag(m_clips[clip]);
                }
            }
        }
    }

    /// <summary>
    /// Plays at a world position without checking limits or tracking the source, so it never
    /// changes the counts.
    /// </summary>
    public static void PlayStatic(string clip, Vector3 pos)
    {
        if (m_clips.ContainsKey(clip))
        {
            SoundClip sound = m_clips[clip];
            AudioClip asset = sound.GetAudioAsset();
            if (asset != null)
            {
                AudioSource.PlayClipAtPoint(asset, pos, m_globalVolume);
            }
        }
    }

    /// <summary>
    /// Stops the source if it is playing, then drops every tracked entry for it and releases their
    /// tag counts; an untracked source is only stopped.
    /// </summary>
    public static void StopSound(AudioSource source)
    {
        // stop the source
        if (source != null && source.clip != null && source.isPlaying)
        {
            source.Stop();
        }

        // remove from list
        for (int i = m_playing_sources.Count - 1; i >= 0; i--)
        {
            if (m_playing_sources[i].m_source == source)
            {
                RemoveFromTag(m_clips[m_playing_sources[i].m_clip]);
                m_playing_sources.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// A paused source reports isPlaying as false, so the next UpdatePlayingSounds drops it from
    /// tracking and releases its tag counts.
    /// </summary>
    public static void PauseSound(AudioSource source)
    {
        if (source != null && source.clip != null && source.isPlaying)
        {
            source.Pause();
        }
    }

    // Update list of playing sounds
    public static void UpdatePlayingSounds()
    {
        // The loop runs backwards so that RemoveAt does not skip the element after a removed one.
        if (m_playing_sources != null)
        {
            for (int i = m_playing_sources.Count - 1; i >= 0; i--)
            {
                // Destroyed sources compare equal to null under Unity's object equality, so they
                // are pruned here as well.
                if (m_playing_sources[i].m_source == null)
                {
                    RemoveFromTag(m_clips[m_playing_sources[i].m_clip]);
                    m_playing_sources.RemoveAt(i);
                }
                else if (!m_playing_sources[i].m_source.isPlaying)
                {
                    RemoveFromTag(m_clips[m_playing_sources[i].m_clip]);
                    m_playing_sources.RemoveAt(i);
                }
            }
        }
    }

    // Turn sound on/off
    public static void TurnSound(bool state, bool turnOn)
    {
        // state picks the volume: 0.75 when sound is on, 0 when it is off.
        if (state)
        {
            m_globalVolume = VOLUME;
        }
        else
        {
            m_globalVolume = 0.0f;
        }

        // only adjust nguitools otherwise we kill the music
        NGUITools.soundVolume = m_globalVolume;

        // go through every playing sound and set the volume if not the music component
        if (turnOn)
        {
            // Tracked sources are updated only when turnOn is true; sources on a GameObject named
            // MusicManager keep their own volume.
            foreach (SourceClipPair p in m_playing_sources)
            {
                if (p.m_source.transform.gameObject.name != "MusicManager")
                {
                    p.m_source.volume = m_globalVolume;
                }
            }
        }
    }

    #endregion functions
    #region properties

    /// <summary>
    /// Finished sources are pruned first, so a source that has stopped or been paused reports
    /// false.
    /// </summary>
    public static bool IsPlaying(AudioSource source)
    {
        UpdatePlayingSounds();
        foreach (SourceClipPair p in m_playing_sources)
        {
            if (p.m_source == source)
            {
                return true;
            }
        }

        return false;
    }

    #endregion properties
}
