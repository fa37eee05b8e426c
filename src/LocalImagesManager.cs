/*
 * Caches textures as PNG files under the persistent data folder and keeps a version string per
 * relative path in a binary index file. The first instance loads that index on Awake and survives
 * scene loads. SaveImage writes the image and then rewrites the whole index. GetImage returns a
 * texture only when the stored version matches the one requested.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class is a helper to manage local/stored image (location, version).
/// </summary>
public class LocalImagesManager : MonoBehaviour
{
    public static LocalImagesManager m_instance = null;

    const string DATA_FILE_PATH = "/images.bin";    
    private static Dictionary<string, string> m_images;

    public void Awake()
    {
        // A later instance returns early without loading anything or destroying itself; only the
        // first one fills the static dictionary.
        if (LocalImagesManager.m_instance != null)
        {
            if (GameManager.DEBUG_ENABLED)
            {
                Debug.Log("LocalImagesManager already exists");
            }
            return;
        }
        LocalImagesManager.m_instance = this;
        DontDestroyOnLoad(this);
        m_images = new Dictionary<string, string>();
        this.LoadDataFile();
    }

    public void SaveImage (Texture2D texture, string path, string version)
    {
        // remove entry if already exists
        if (m_images.ContainsKey(path))
        {
            // Removing first lets Add overwrite an existing path, so saving the same path again
            // replaces both its version and its file.
            m_images.Remove(path);
        }
        // save image to disk
        m_images.Add(path, version);
        byte[] bytes = texture.EncodeToPNG();
        File.WriteAllBytes (Application.persistentDataPath + "/" + path, bytes);

        this.SaveDataFile();
    }

    public Texture2D GetImage (string path, string version)
    {
        // If m_images dictionary has the same path and version
        if (m_images.ContainsKey(path) && (m_images[path] == version))
        {
            // Read image image from physical file
            string filepath = Application.persistentDataPath + "/" + path;

            if (File.Exists(filepath))
            {
                // LoadImage replaces this starting size with the PNG's own dimensions.
                Texture2D texture = new Texture2D(1366, 768);
                byte[] bytes = File.ReadAllBytes (filepath);
                texture.LoadImage(bytes);
                return texture;
            }
            else
            {
                // A missing file drops the entry from memory only; the index on disk keeps it
                // until the next save rewrites the file.
                m_images.Remove(path);
            }
        }
        return null;
    }

    void LoadDataFile()
    {
        string datafile = Application.persistentDataPath + DATA_FILE_PATH;
        if (File.Exists(datafile))
        {
            FileStream fs = File.Open(datafile, FileMode.Open);
            BinaryReader r = new BinaryReader(fs);
            // Index format: an Int32 count, then that many path and version pairs, each a
            // length-prefixed string as written by BinaryWriter in SaveDataFile.
            int count = r.ReadInt32();
            for (int i = 0; i < count; i += 1)
            {
                m_images.Add(r.ReadString(), r.ReadString());
            }
            fs.Close();             
            r.Close();
        }
    }

    void SaveDataFile()
    {
        string datafile = Application.persistentDataPath + DATA_FILE_PATH;
        // FileMode.Create truncates any existing index, so the file holds exactly the current
        // dictionary.
        FileStream fs = File.Open(datafile, FileMode.Create);
        BinaryWriter w = new BinaryWriter(fs);
        w.Write(m_images.Count);
        foreach (KeyValuePair<string,string> pair in m_images)
        {
            w.Write(pair.Key);
            w.Write(pair.Value);
        }
        w.Close();
        fs.Close();
    }

    // End of class LocalImagesManager
}
