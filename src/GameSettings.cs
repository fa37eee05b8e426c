/*
 * Reads game tuning values from the XML resource GroupA/Game/Game into public static fields that
 * the rest of the game reads directly. Load must run before those fields are used; until then the
 * numeric fields hold zero and the two arrays are null. Each value is looked up by path and parsed
 * with TryParse, and the built-in default is used when the element is missing or its text does not
 * parse. Float values use the invariant culture, so a decimal point is read the same way on every
 * device locale. Gravity is written straight into MathEx.fGravity instead of a field of this
 * class.
 */
using System.Xml.Linq;
using System;
using System.Globalization;

public class GameSettings
{
    // killstreak variables
    public static float m_killstreak_gain;
    public static float m_killstreak_diminish;
    public static float m_killstreak_time;
    private const float DEFAULT_KILLSTREAK_GAIN = 0.1f;
    private const float DEFAULT_KILLSTREAK_DIMNISH = 0.01f;
    private const float DEFAULT_KILLSTREAK_TIME = 2.0f;
    public static int m_showKillStreakMin;
    private const int DEFAULT_KILLSTREAK_MIN = 5;

    // start battle
    public static int m_startBattle = 0;

    // the time each battle lasts and when the final wave starts
    public static float m_battleDuration;
    public static float m_finalWaveTime;

    // gold award data
    private static float[] default_gold_gain = new float[4] { 0.1f, 0.2f, 0.3f, 0.4f };
    /// <summary>
    /// One award factor per comma-separated entry of game/awards/gold; the four built-in factors
    /// are used when the element is absent.
    /// </summary>
    public static float[] m_gold_gain;

    // extra rewards and bonuses
    public static int m_facebookBonus;
    public static int m_twitterBonus;
    public static int m_googleBonus;

    // crystal award data
    public static float m_crystal_gain;
    private static float default_crystal_gain = 0.01f;

    // age gating
    public static bool m_ageGatingEnabled = true;

    // playhaven
    public static bool m_playHavenEnabled = true;

    // arena changing
    public static int m_arenaChangingDays;
    public const int DEFAULT_CHANGING_DAYS = 20;

    // rateus
    public static int[] m_rateusBattles;
    public static bool m_rateusWinOnly;


    /// <summary>
    /// Each setting is handled on its own, so a bad or missing element affects only its own field;
    /// the one exception is the rateus battles list, whose int.Parse can throw out of Load.
    /// </summary>
    public static void Load()
    {
        // load xml file
        XDocument doc = XMLHelper.LoadResource("GroupA/Game/Game");

        // killstreak last time
        XElement el = XMLHelper.GetElement("game/killstreak/time", doc);
        if (el != null)
        {
            float fTemp;
            // NumberStyles.Float with InvariantCulture accepts text such as "2.5" or "1e-2" on any
            // locale; "2,5" fails, so the time falls back to 2.0.
            if (float.TryParse(el.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out fTemp))
            {
                m_killstreak_time = fTemp;
            }
            else
            {
                m_killstreak_time = DEFAULT_KILLSTREAK_TIME;
            }
        }
        else
        {
            m_killstreak_time = DEFAULT_KILLSTREAK_TIME;
        }

        // get gain
        el = XMLHelper.GetElement("game/killstreak/gain", doc);
        if (el != null)
        {
            float fTemp;
            if (float.TryParse(el.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out fTemp))
            {
                m_killstreak_gain = fTemp;
            }
            else
            {
                m_killstreak_gain = DEFAULT_KILLSTREAK_GAIN;
            }
        }
        else
        {
            m_killstreak_gain = DEFAULT_KILLSTREAK_GAIN;
        }

        // get diminish
        el = XMLHelper.GetElement("game/killstreak/diminish", doc);
        if (el != null)
        {
            float fTemp;
            if (float.TryParse(el.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out fTemp))
            {
                m_killstreak_diminish = fTemp;
            }
            else
            {
                m_killstreak_diminish = DEFAULT_KILLSTREAK_DIMNISH;
            }
        }
        else
        {
            m_killstreak_diminish = DEFAULT_KILLSTREAK_DIMNISH;
        }

        // min display
        el = XMLHelper.GetElement("game/killstreak/min_display", doc);
        if (el != null)
        {
            int iTemp;
            // Integer settings use the default integer style, so text like "5.0" fails and the
            // minimum display falls back to 5.
            if (int.TryParse(el.Value, out iTemp))
            {
                m_showKillStreakMin = iTemp;
            }
            else
            {
                m_showKillStreakMin = DEFAULT_KILLSTREAK_MIN;
            }
        }
        else
        {
            m_showKillStreakMin = DEFAULT_KILLSTREAK_MIN;
        }
        
        // crystal gain	
        el = XMLHelper.GetElement("game/awards/crystals", doc);
        if (el != null)
        {
            // Parses straight into the field; TryParse sets it to 0 on failure, which the next
            // line replaces with 0.01.
            if (!float.TryParse(el.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out m_crystal_gain))
            {
                m_crystal_gain = default_crystal_gain;
            }
        }
        else
        {
            m_crystal_gain = default_crystal_gain;
        }

        // extra gold gain
        el = XMLHelper.GetElement("game/awards/facebook_login", doc);
        // Each social login bonus is 500 when its element is missing or its text is not an
        // integer.
        if (el != null)
        {
            if (!int.TryParse(el.Value, out m_facebookBonus))
            {
                m_facebookBonus = 500;
            }
        }
        else
        {
            m_facebookBonus = 500;
        }     
        el = XMLHelper.GetElement("game/awards/twitter_login", doc);
        if (el != null)
        {
            if (!int.TryParse(el.Value, out m_twitterBonus))
            {
                m_twitterBonus = 500;
            }
        }
        else
        {
            m_twitterBonus = 500;
        }
        el = XMLHelper.GetElement("game/awards/google_login", doc);
        if (el != null)
        {
            if (!int.TryParse(el.Value, out m_googleBonus))
            {
                m_googleBonus = 500;
            }
        }
        else
        {
            m_googleBonus = 500;
        }
        
        // gold gain
        el = XMLHelper.GetElement("game/awards/gold", doc);
        if (el != null)
        {
            // Example: the text "0.1, 0.25,x" gives three entries, 0.1 and 0.25 (Float allows the
            // leading space), and default_gold_gain[2] = 0.3 for the unparsable third.
            string[] values = el.Value.Split(',');
            m_gold_gain = new float[values.Length];

            for (int i = 0; i < values.Length; ++i)
            {
                if (!float.TryParse(values[i], NumberStyles.Float, CultureInfo.InvariantCulture, out m_gold_gain[i]))
                {
                    m_gold_gain[i] = default_gold_gain[i];
                }
            }
        }
        else
        {
            m_gold_gain = default_gold_gain;
        }

        // constants
        el = XMLHelper.GetElement("game/constants/gravity", doc);
        float fTemp2;
        // Gravity has no default here: without a parsable value, MathEx.fGravity keeps whatever it
        // already held.
        if (el != null && float.TryParse(el.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out fTemp2))
        {
            MathEx.fGravity = fTemp2;
        }

        // arena changing days
        el = XMLHelper.GetElement("game/arenas/change_days", doc);
        // A missing element leaves m_arenaChangingDays as it was; only text that does not parse
        // sets it to 20.
        if (el != null)
        {
            int iTemp2;
            if (int.TryParse(el.Value, out iTemp2))
            {
                m_arenaChangingDays = iTemp2;
            }
            else
            {
                m_arenaChangingDays = DEFAULT_CHANGING_DAYS;
            }
        }
        
        // battle settings
        el = XMLHelper.GetElement("game/battle_settings", doc);
        if (el != null)
        {
            // Attribute defaults apply one attribute at a time (duration 90, final wave 75, start
            // battle 0); when the battle_settings element is missing, all three fields keep their
            // previous values.
            m_battleDuration = XMLHelper.GetAttributeFloat(el, "duration", 90.0f);
            m_finalWaveTime = XMLHelper.GetAttributeFloat(el, "final_wave", 75.0f);

            m_startBattle = XMLHelper.GetAttributeInt(el, "start_battle", 0);
        }

        // notifications
        foreach (XElement e in XMLHelper.GetElements("game/notifications/notification", doc))
        {
            string name = XMLHelper.GetAttributeString(e, "name", string.Empty);
        }

        // check age gating
        el = XMLHelper.GetElement("game/age_gating", doc);
        m_ageGatingEnabled = XMLHelper.GetAttributeBool(el, "enabled", true);

        // playhaven
        el = XMLHelper.GetElement("game/playhaven", doc);
        m_playHavenEnabled = XMLHelper.GetAttributeBool(el, "enabled", true);

        // rateus
        el = XMLHelper.GetElement("game/rateus", doc);
        if (el != null)
        {
            // only_win is true by default, both when the attribute is absent and when the whole
            // rateus element is missing.
            m_rateusWinOnly = XMLHelper.GetAttributeBool(el, "only_win", true);

            // battles
            string[] split = XMLHelper.GetAttributeString(el, "battles", string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            m_rateusBattles = new int[split.Length];
            for (int i = 0; i < split.Length; ++i)
            {
                m_rateusBattles[i] = int.Parse(split[i]);
            }
        }
        else
        {
            m_rateusWinOnly = true;
            // An empty array rather than null, so after Load this field is always set.
            m_rateusBattles = new int[0];
        }
    }
}
