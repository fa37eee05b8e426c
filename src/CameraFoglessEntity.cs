/*
 * Sets up linear fog once, then turns fog off while this camera renders and back on afterwards, so
 * only other cameras draw it.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraFoglessEntity : MonoBehaviour {

	// Use this for initialization
	void Start () {
		RenderSettings.fogMode = FogMode.Linear;
		RenderSettings.fogStartDistance  = 70;
		RenderSettings.fogEndDistance = 120;
		RenderSettings.fogColor = new Color (0.89f, 0.96f, 0.4f);
	}

 void OnPreRender()
   {
      RenderSettings.fog = false;
   }
   void OnPostRender()
   {
      RenderSettings.fog = true;
   }
}
