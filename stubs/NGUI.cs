// Stand-in for the NGUI UI plug-in (not available here): only the members src/ calls.
// Widgets and tweens keep the values they are given (nothing is drawn or animated; a tween only sends its finish message);
// UIButtonMessage forwards clicks and presses to its target as NGUI does.
// A click on a widget is SendMessage("OnClick") on its GameObject (what NGUI's UICamera does on a tap).
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume = 1f;

	public static AudioSource PlaySound(AudioClip clip)
	{
		return null;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
			go.SetActive(state);
	}

	public static string EncodeColor(Color c)
	{
		return (ToByte(c.r) << 16 | ToByte(c.g) << 8 | ToByte(c.b)).ToString("X6");
	}

	static int ToByte(float v)
	{
		return (int)System.Math.Round(System.Math.Clamp(v, 0f, 1f) * 255f);
	}

	public static Camera FindCameraForLayer(int layer)
	{
		foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
		{
			Camera cam = (Camera)o;
			if (cam.gameObject.layer == layer)
				return cam;
		}
		return null;
	}
}

// NGUI's clock that ignores Time.timeScale: the unscaled step of the current frame.
public static class RealTime
{
	static int mFrame = -1;
	static float mLast;
	static float mDelta;

	public static float deltaTime
	{
		get
		{
			int frame = Time.frameCount;
			if (frame != mFrame)
			{
				float now = Time.realtimeSinceStartup;
				if (mFrame >= 0 && frame > mFrame)
					mDelta = (now - mLast) / (frame - mFrame);
				else
					mDelta = frame > 0 ? now / frame : 0f;
				mFrame = frame;
				mLast = now;
			}
			return mDelta;
		}
	}
}

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public virtual void MakePixelPerfect()
	{
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1f;
}

public class UITweener : MonoBehaviour
{
	public float tweenFactor;
	public float duration = 1f;
	// NGUI's "call when finished" (set in the editor): the receiver gets the message when the tween ends, `duration`
	// seconds (real time) after it is started or reset.
	public GameObject eventReceiver;
	public string callWhenFinished;
	private float m_start;

	public void Reset()
	{
		tweenFactor = 0f;
		m_start = Time.realtimeSinceStartup;
	}

	void OnEnable() { m_start = Time.realtimeSinceStartup; }

	void Update()
	{
		if (eventReceiver != null && Time.realtimeSinceStartup >= m_start + duration)
		{
			enabled = false;
			eventReceiver.SendMessage(callWhenFinished);
		}
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;
}

public class TweenVolume : UITweener
{
	public float from = 1f;
	public float to = 1f;
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnPress,
		OnRelease,
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick)
			Send();
	}

	void OnPress(bool isPressed)
	{
		if (enabled && trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease))
			Send();
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName))
			return;
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName, gameObject);
	}
}

public class UICamera : MonoBehaviour
{
	public static UICamera FindCameraForLayer(int layer)
	{
		foreach (Object o in Object.FindObjectsOfType(typeof(UICamera)))
		{
			UICamera cam = (UICamera)o;
			if (cam.gameObject.layer == layer)
				return cam;
		}
		return null;
	}
}

public class UIPanel : MonoBehaviour
{
	public void Refresh()
	{
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	public void ResetPosition()
	{
	}
}

public class UISpriteAnimation : MonoBehaviour
{
	public int frameIndex;

	public void Reset()
	{
		frameIndex = 0;
	}
}

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
}

public class UIButtonSound : MonoBehaviour
{
	public AudioClip audioClip;
}

public class UIButton : MonoBehaviour
{
}

public class UIImageButton : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
}
