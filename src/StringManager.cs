/*
 * Keeps two static tables of localized text, the current language and a default fallback, filled
 * from XML resources whose elements carry id and text attributes. Load reads a TextAsset and can
 * clear the target table first. LoadDynamic reads through XMLHelper under GroupA and only adds.
 * GetString checks the current table before the default one.
 */
using System;
using UnityEngine;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// This class loads localized strings from XML resources and
/// provides them by identifier.
/// </summary>
public sealed class StringManager
{
    static readonly StringManager m_instance;
    static Dictionary<string, string> m_strings;
    static Dictionary<string, string> m_default;
    
    
    /// <summary>
    /// This is the singleton object instance
    /// </summary>
    public static StringManager Instance
    {
        get { return m_instance; }
    }

    /// <summary>
    /// Constructor
    /// </summary>
    private StringManager()
    {
    }

    /// <summary>
    /// The static constructor creates the single instance and both tables before any member is
    /// used, so GetString works even before anything is loaded.
    /// </summary>
    static StringManager()
    {
        m_instance = new StringManager();
        m_strings = new Dictionary<string,string>();
        m_default = new Dictionary<string,string>();
    }
    
    /// <summary>
    /// Get a string that corresponds to specific identifier.
    /// </summary>
    /// <param name="id">The String identifer.</param>
    public string GetString(string id)
    {
        // An id missing from both tables yields null, so callers must handle a missing string.
        if (m_strings == null || !m_strings.ContainsKey(id))
        {
            if(m_default == null || !m_default.ContainsKey(id))
            {
                return null;
            }
            return m_default[id];
        }
        return m_strings[id];
    }

    public void Load(string path, bool append = true, bool defaultLanguage = false)
    {
        if (m_strings == null)
        {
            m_strings = new Dictionary<string,string>();
        }
        if (m_default == null)
        {
            m_default = new Dictionary<string,string>();
        }
        // With append false, only the table being loaded is cleared, so reloading the current
        // language leaves the default fallback intact.
        if (!append)
        {
            if(!defaultLanguage)
            {
                m_strings.Clear();
            }
            else
            {
                m_default.Clear();
            }
        }

        TextAsset textAsset = (TextAsset)Resources.Load( path, typeof( TextAsset ) );
        XDocument doc = new XDocument();

        try
        {
            // Turn the file content to a string and pass to the stringreader
            // this should fix Unity 3.6 issue where XML would fail with tags prefixed
            // by xml namespace
            doc = XDocument.Load(new StringReader(textAsset.text));
            
            // Descendants walks elements at every depth, so nested or differently named elements
            // count as long as they carry both id and text attributes.
            foreach (XElement o in doc.Root.Descendants ())
            {
                if (o != null && o.Attribute("id") != null && o.Attribute("text") != null)
                {
                    if(!defaultLanguage)
                    {
                        // Indexer assignment lets a later duplicate id overwrite an earlier one,
                        // and the two characters backslash and n become a real line break.
                        m_strings[o.Attribute("id").Value] = o.Attribute("text").Value.Replace("\\n", "\n");
                    }
                    else
                    {
                        m_default[o.Attribute("id").Value] = o.Attribute("text").Value.Replace("\\n", "\n");
                    }
                }
            }
        }
        catch (XmlException ex)
        {
            // Parse errors are swallowed and logged only when GameManager.DEBUG_ENABLED is set, so
            // entries read before the error stay in the table.
            if (GameManager.DEBUG_ENABLED)
            {
                Debug.Log(ex);
            }
        }

        // The asset can be unloaded here because the strings have already been copied into the
        // table.
        Resources.UnloadAsset (textAsset);
    }

    public void LoadDynamic(string path, bool defaultLanguage = false)
    {
        XDocument doc = XMLHelper.LoadResource("GroupA/" + path);
        if (doc == null)
        {
            if (GameManager.DEBUG_ENABLED)
            {
                Debug.Log(String.Format("String file at path :: {0} :: could not be found ::", path));
            }
            return;
        }

        try
        {
            XElement root = XMLHelper.GetElement("strings", doc);
            foreach (XElement element in XMLHelper.GetElements("string", root))
            {
                if (element != null && element.Attribute("id") != null && element.Attribute("text") != null)
                {
                    string id = XMLHelper.GetAttributeString(element, "id");
                    string value = XMLHelper.GetAttributeString(element, "text").Replace("\\n", "\n");
                    if (!defaultLanguage)
                    {
                        // As in Load, an id already present is overwritten, so a repeated id or a
                        // second load of the same file keeps the later text.
                        m_strings[id] = value;
                    }
                    else
                    {
                        m_default[id] = value;
                    }
                }
            }
        }
        catch (XmlException ex)
        {
            if (GameManager.DEBUG_ENABLED)
            {
                Debug.Log(ex);
            }
        }
    }
    // End of class StringManager
}
