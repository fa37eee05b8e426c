/*
 * Spawns unit prefabs from on-screen buttons and shows frame timing beside running totals of
 * spawned units, vertices and triangles. Update times each frame with a Stopwatch, OnGUI draws the
 * figures and buttons, and AddUnit adds to the totals.
 */
using UnityEngine;

public class BenchTest : MonoBehaviour {

	public GameObject pref_lego;
	public GameObject pref_cent;
	
	private int units = 0;
	private int verts = 0;
	private int tris = 0;
	
	private System.Diagnostics.Stopwatch watch;
	private long last_frame;
	private long elapsed;
	private long elapsed_snapshot;
	
	private long c_frame = 0;
	private float fps;
	
	void Start () {
		watch = new System.Diagnostics.Stopwatch();
		watch.Start();
		last_frame = watch.ElapsedMilliseconds;
	}
	
	/// <summary>
	/// Frame time is the stopwatch gap since the previous Update. Every tenth frame it is frozen
	/// into the shown values, so a 20 ms frame gives 1000/20 = 50 FPS.
	/// </summary>
	void Update () {
		elapsed = watch.ElapsedMilliseconds - last_frame;
		c_frame++;
		if(c_frame%10 == 0)
		{
			fps = 1000f/elapsed;
			elapsed_snapshot = elapsed;
		}
		last_frame = watch.ElapsedMilliseconds;
	}
	
	void OnGUI () {
		GUI.Label(new Rect(10, 10, 400, 40), "FPS: " + fps);
		GUI.Label(new Rect(10, 25, 400, 40), "Frame(ms): " + elapsed_snapshot);
		GUI.Label(new Rect(10, 50, 400, 40), "Watch(ms): "+watch.ElapsedMilliseconds);
		GUI.Label(new Rect(10, 70, 400, 40), "Units: " + units);
		GUI.Label(new Rect(10, 85, 400, 40), "Verts: " + verts);
		GUI.Label(new Rect(10, 100, 400, 40), "Tris: " + tris);
		
		if(GUI.Button(new Rect(10, 130, 100, 40), "Add Legionary"))
		{
			AddUnit(pref_lego);
		}
		if(GUI.Button(new Rect(10, 180, 100, 40), "Add Centurion"))
		{
			AddUnit(pref_cent);
		}
	}
	
	/// <summary>
	/// Only meshes under the new instance are counted. Triangles are the index count over three, so
	/// 36 indices add 12.
	/// </summary>
	void AddUnit(GameObject orig)
	{
		GameObject new_obj = GameObject.Instantiate(orig) as GameObject;
		new_obj.transform.position = new Vector3(Random.Range(-10f,10f), 0, Random.Range(0f,50f));
		MeshFilter[] mfs = new_obj.GetComponentsInChildren<MeshFilter>();
		foreach(MeshFilter mf in mfs)
		{
			verts += mf.mesh.vertexCount;
			tris += mf.mesh.triangles.Length / 3;
		}
		units++;
	}
}
