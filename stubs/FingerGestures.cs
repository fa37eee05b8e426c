// Stand-in for the FingerGestures touch-input plug-in (not available here): the static events
// src/InputManager.cs subscribes to, fired when the host delivers a touch on finger 0
// (HostTap, or HostPress, frames, HostRelease). As in the real plug-in, a FingerGestures component in the
// scene (the GestureInitializer's) runs the per-frame part (the long press).
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public delegate bool GlobalTouchFilterDelegate(int fingerIndex, Vector2 position);
	public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
	public delegate void FingerTapEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerMoveEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerLongPressEventHandler(int fingerIndex, Vector2 fingerPos);

	public static event FingerDownEventHandler OnFingerDown;
	public static event FingerUpEventHandler OnFingerUp;
	public static event FingerTapEventHandler OnFingerTap;
	public static event FingerMoveEventHandler OnFingerMove;
	public static event FingerLongPressEventHandler OnFingerLongPress;

	// Returns false to make the touch ignored (set by the game).
	public static GlobalTouchFilterDelegate GlobalTouchFilter;

	// Seconds (of Time.realtimeSinceStartup) a press must last to become a long press.
	public static float LongPressDuration = 0.5f;

	public class Finger
	{
		public bool IsDown;
		public Vector2 Position;
		public Vector2 StartPosition;
		public float StarTime;	// Time.time when it went down
		public float StartRealTime;
		public bool LongPressSent;

		public float DistanceFromStart
		{
			get { return Vector2.Distance(Position, StartPosition); }
		}
	}

	static readonly Finger finger0 = new Finger();
	// A held finger becomes a long press after LongPressDuration.
	void Update()
	{
		if (finger0.IsDown && !finger0.LongPressSent && Time.realtimeSinceStartup - finger0.StartRealTime >= LongPressDuration)
		{
			finger0.LongPressSent = true;
			if (OnFingerLongPress != null)
				OnFingerLongPress(0, finger0.Position);
		}
	}

	public static Finger GetFinger(int index)
	{
		return index == 0 ? finger0 : null;
	}

	// A tap at a screen point: down, up (held ~0 s) and tap, at once.
	public static void HostTap(Vector2 pos)
	{
		if (!HostPress(pos))
			return;
		HostRelease();
		if (OnFingerTap != null)
			OnFingerTap(0, pos);
	}

	// Finger 0 goes down; false if the game's filter ignores the touch.
	public static bool HostPress(Vector2 pos)
	{
		if (finger0.IsDown)
			HostRelease();
		if (GlobalTouchFilter != null && !GlobalTouchFilter(0, pos))
			return false;
		finger0.IsDown = true;
		finger0.Position = finger0.StartPosition = pos;
		finger0.StarTime = Time.time;
		finger0.StartRealTime = Time.realtimeSinceStartup;
		finger0.LongPressSent = false;
		if (OnFingerDown != null)
			OnFingerDown(0, pos);
		return true;
	}

	// The held finger is lifted.
	public static void HostRelease()
	{
		if (!finger0.IsDown)
			return;
		finger0.IsDown = false;
		if (OnFingerUp != null)
			OnFingerUp(0, finger0.Position, Time.realtimeSinceStartup - finger0.StartRealTime);
	}

	// Forgets all subscribers and the finger (for a host that starts a new game in the same process).
	public static void HostReset()
	{
		OnFingerDown = null;
		OnFingerUp = null;
		OnFingerTap = null;
		OnFingerMove = null;
		OnFingerLongPress = null;
		GlobalTouchFilter = null;
		finger0.IsDown = false;
	}
}
