/*
 * At Start, replaces the main texture of each listed material with one loaded from Resources,
 * choosing the path prefix by device RAM. SystemInfo.systemMemorySize, in megabytes, is compared
 * with HIGH_MEMORY_REQ for game materials and with MENU_MEMORY_REQ for menu materials. Texture
 * names pair with materials by index, so each name array must be at least as long as its material
 * array. On quit every listed material is left without a main texture.
 */
using System;
using UnityEngine;

public class TexturesResSelector : MonoBehaviour
{
		private const string LOW_PATH = "Textures/Low/";
		private const string HIGH_PATH = "Textures/Low/";

		private const int HIGH_MEMORY_REQ = 900;
		private const int MENU_MEMORY_REQ_IOS = 400;
		private const int MENU_MEMORY_REQ = 600;

		public Material[] m_resMaterials;
		public String[] m_textures;

		public Material[] m_menuResMaterials; 
		public string[] m_menuTextures;
		
		// Use this for initialization

		public void Start ()
		{
				LoadTexturesForRes ();
		}

		private void LoadTexturesForRes ()
		{
				string resPath = SystemInfo.systemMemorySize >= HIGH_MEMORY_REQ ? HIGH_PATH : LOW_PATH;
				string menuResPath = SystemInfo.systemMemorySize >= MENU_MEMORY_REQ ? HIGH_PATH : LOW_PATH;

				if (GameManager.DEBUG_ENABLED) {
						Debug.Log ("Device RAM = " + SystemInfo.systemMemorySize);
				}

				for (int i = 0; i < m_resMaterials.Length; i++) {
						if (m_resMaterials [i].mainTexture) {
						
								// The old texture is unloaded before its replacement is assigned;
								// the load path is the chosen prefix followed by the texture name.
								Resources.UnloadAsset (m_resMaterials [i].mainTexture);
						}
						m_resMaterials [i].mainTexture = (Texture)Resources.Load (string.Format ("{0}{1}", resPath, m_textures [i]));
			
				}

				for (int i = 0; i < m_menuResMaterials.Length; i++) {
						if (m_menuResMaterials [i].mainTexture) {
						
								Resources.UnloadAsset (m_menuResMaterials [i].mainTexture);
						}
						m_menuResMaterials [i].mainTexture = (Texture)Resources.Load (string.Format ("{0}{1}", menuResPath, m_menuTextures [i]));
			
				}


		}
	

		void OnApplicationQuit ()
		{
				//release textures when leaving
				for (int i = 0; i < m_resMaterials.Length; i++) {
						m_resMaterials [i].mainTexture = null;
				}

				for (int i = 0; i < m_menuResMaterials.Length; i++) {
						m_menuResMaterials [i].mainTexture = null;
				}
			
		}
}
