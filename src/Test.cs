using UnityEngine;

public class Test : MonoBehaviour {

	// Use this for initialization
	void Start () {
		SoundManager.Load ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	AudioClip clip;
	SoundClip sc;
void OnGUI()
{
		
}
}
