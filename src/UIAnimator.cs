/*
 * Runs up to four independent tweens on a UIWidget's object: local scale, widget alpha, z rotation
 * and local position. Each channel has its own block of fields and its own pair of start methods;
 * the plain form takes both ends, while the To form takes the current value as the start. A start
 * method stamps the start time from the chosen clock and raises the channel's m_is_ flag. Update
 * then checks each raised channel every frame and writes Easing.Apply of the elapsed time. At the
 * end of each pass it reverses the endpoints for pingpong, restarts the channel, or clears the
 * flag.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class UIAnimator : MonoBehaviour {
	/// <summary>
	/// Filled by Awake; the RequireComponent attribute ensures a UIWidget exists on the object.
	/// </summary>
	public UIWidget m_widget;
	
	// SCALING
	public bool m_is_scaling;
	/// <summary>
	/// Number of passes to run, where 0 means repeat forever; with pingpong one pass is the forward
	/// leg plus the return leg.
	/// </summary>
	int m_scale_repeat_count;
	/// <summary>
	/// Starts at 1 and rises after each finished pass. With repeat 2 the first end gives 1 &lt; 2,
	/// so the pass restarts and the count becomes 2; the second end gives 2 &gt;= 2, so scaling
	/// stops. A negative count stops after the first pass.
	/// </summary>
	int m_scale_repeat_current;
	Vector3 m_scale_from;
	Vector3 m_scale_to;
	float m_scale_duration;
	/// <summary>
	/// Start of the current leg on the channel's clock, reset at every leg boundary.
	/// </summary>
	float m_scale_start;
	float m_scale_delay;
	EasingType m_scale_easing;
	bool m_scale_pingpong;
	/// <summary>
	/// True during the forward leg of a pingpong pass; Update clears it when the forward leg ends,
	/// so the next end of leg counts as the end of the whole pass.
	/// </summary>
	bool m_scale_firstpass;
	/// <summary>
	/// When true the channel reads Time.realtimeSinceStartup, which ignores Time.timeScale, so the
	/// tween keeps running while the game is paused by time scale.
	/// </summary>
	bool m_scale_realtime;
	
	// FADING
	public bool m_is_fading;
	int m_fade_repeat_count;
	int m_fade_repeat_current;
	float m_fade_from;
	float m_fade_to;
	float m_fade_duration;
	float m_fade_start;
	float m_fade_delay;
	EasingType m_fade_easing;
	bool m_fade_pingpong;
	bool m_fade_firstpass;
	bool m_fade_realtime;


	// ROTATING
	public bool m_is_rotating;
	int m_rotate_repeat_count;
	int m_rotate_repeat_current;
	float m_rotate_from;
	float m_rotate_to;
	float m_rotate_duration;
	float m_rotate_start;
	float m_rotate_delay;
	EasingType m_rotate_easing;
	bool m_rotate_pingpong;
	bool m_rotate_firstpass;
	bool m_rotate_realtime;

	// TRANSLATING
	public bool m_is_translating;
	int m_translate_repeat_count;
	int m_translate_repeat_current;
	Vector3 m_translate_from;
	Vector3 m_translate_to;
	float m_translate_duration;
	float m_translate_start;
	float m_translate_delay;
	EasingType m_translate_easing;
	bool m_translate_pingpong;
	bool m_translate_firstpass;
	bool m_translate_realtime;


	/// <summary>
	/// Captured once in Awake; no other shown method reads them, and Show and Hide do not restore
	/// them.
	/// </summary>
	public Vector3 m_start_position;
	public Vector3 m_start_scale;
	public float m_start_rotation;
	public float m_start_alpha;	

	/// <summary>
	/// All four flags start cleared, so nothing animates until a start method is called.
	/// </summary>
	private void Awake() {
		m_widget = GetComponent<UIWidget>();
		m_is_scaling = false;
		m_is_fading = false;
		m_is_rotating = false;
		m_is_translating = false;
		m_start_rotation = transform.localRotation.eulerAngles.z;
		m_start_position = transform.localPosition;
		m_start_scale = transform.localScale;
		m_start_alpha = m_widget.alpha;
	}

	private void	Update(){
		float time;
		if(m_is_scaling){
			// Each channel picks its own clock because channels may mix real and scaled time.
			if(m_scale_realtime){
				time= Time.realtimeSinceStartup;
			}else{
				time = Time.time;
			}
			// The test is strict, so during the delay the property keeps its previous value and
			// nothing is written to it.
			if(time > m_scale_start + m_scale_delay) {
				float t = time - m_scale_start - m_scale_delay;
				transform.localScale = Easing.Apply(m_scale_from, m_scale_to, t, m_scale_duration, m_scale_easing);
				// A finished leg restarts from the current time, so any overshoot past the
				// duration is dropped. The delay is counted again before every leg. For example,
				// with duration 1 and delay 0.5, the forward leg runs from 0.5 to 1.5, then the
				// return leg waits 0.5 more.
				if(t >= m_scale_duration){
					// The end of the forward leg only swaps the endpoints; the repeat count is
					// untouched until the return leg ends.
					if(m_scale_pingpong && m_scale_firstpass){
						m_scale_firstpass = false;
						m_scale_start = time;
						Vector3 temp = m_scale_from;
						m_scale_from = m_scale_to;
						m_scale_to = temp;
					}else{
						// A count of 0 never passes this test, so an infinite tween runs until
						// another start call or a direct write to m_is_scaling.
						if(m_scale_repeat_current >= m_scale_repeat_count && m_scale_repeat_count != 0){
							m_is_scaling = false;
						}else{
							// After the return leg the endpoints are reversed, so swapping them
							// again makes the next pass start from the original start value.
							if(m_scale_pingpong){
								m_scale_firstpass = true;
								Vector3 temp = m_scale_from;
								m_scale_from = m_scale_to;
								m_scale_to = temp;
							}
							m_scale_start = time;
							// Infinite tweens leave the counter alone so that it cannot overflow.
							if(m_scale_repeat_count != 0){
								m_scale_repeat_current++;
							}
						}
					}
				}
			}
		}

		// Same pass logic as scaling, writing widget alpha.
		if(m_is_fading){
			if(m_fade_realtime){
				time= Time.realtimeSinceStartup;
			}else{
				time = Time.time;
			}
			if(time > m_fade_start + m_fade_delay) {
				float t = time - m_fade_start - m_fade_delay;
				m_widget.alpha = Easing.Apply(m_fade_from, m_fade_to, t, m_fade_duration, m_fade_easing);
				if(t >= m_fade_duration){
					if(m_fade_pingpong && m_fade_firstpass){
						m_fade_firstpass = false;
						m_fade_start = time;
						float temp = m_fade_from;
						m_fade_from = m_fade_to;
						m_fade_to = temp;
					}else{
						if(m_fade_repeat_current >= m_fade_repeat_count && m_fade_repeat_count != 0){
							m_is_fading = false;
						}else{
							if(m_fade_pingpong){
								m_fade_firstpass = true;
								float temp = m_fade_from;
								m_fade_from = m_fade_to;
								m_fade_to = temp;	
							}
							m_fade_start = time;
							if(m_fade_repeat_count != 0){
								m_fade_repeat_current++;
							}
						}
					}
				}
			}
		}

		// Same pass logic as scaling, for rotation.
		if(m_is_rotating){
			if(m_rotate_realtime){
				time= Time.realtimeSinceStartup;
			}else{
				time = Time.time;
			}
			if(time > m_rotate_start + m_rotate_delay){
				float t = time - m_rotate_start - m_rotate_delay;		
				// Writes the world rotation with x and y set to zero, which drops any tilt. Awake
				// read localRotation instead.
				transform.rotation = Quaternion.Euler(0f, 0f, Easing.Apply(m_rotate_from, m_rotate_to, t, m_rotate_duration, m_rotate_easing));
				if(t >= m_rotate_duration){
					if(m_rotate_pingpong && m_rotate_firstpass){
						m_rotate_firstpass = false;
						m_rotate_start = time;
						float temp = m_rotate_from;
						m_rotate_from = m_rotate_to;
						m_rotate_to = temp;
					}else{
						if(m_rotate_repeat_current >= m_rotate_repeat_count && m_rotate_repeat_count != 0){
							m_is_rotating = false;
						}else{
							if(m_rotate_pingpong){
								m_rotate_firstpass = true;
								float temp = m_rotate_from;
								m_rotate_from = m_rotate_to;
								m_rotate_to = temp;
							}
							m_rotate_start = time;
							if(m_rotate_repeat_count != 0){
								m_rotate_repeat_current++;
							}
						}
					}
				}
			}
		}

		// Same pass logic as scaling, writing local position.
		if(m_is_translating){
			if(m_translate_realtime){
				time= Time.realtimeSinceStartup;
			}else{
				time = Time.time;
			}
			if(time > m_translate_start + m_translate_delay){
				float t = time - m_translate_start - m_translate_delay;
				transform.localPosition = Easing.Apply(m_translate_from, m_translate_to, t, m_translate_duration, m_translate_easing);
				if(t >= m_translate_duration){
					if(m_translate_pingpong && m_translate_firstpass){
						m_translate_firstpass = false;
						m_translate_start = time;
						Vector3 temp = m_translate_from;
						m_translate_from = m_translate_to;
						m_translate_to = temp;
					} else{ 
						if(m_translate_repeat_current >= m_translate_repeat_count && m_translate_repeat_count != 0) {
							m_is_translating = false;
						} else {
							if(m_translate_pingpong){
								m_translate_firstpass = true;
								Vector3 temp = m_translate_from;
								m_translate_from = m_translate_to;
								m_translate_to = temp;	
							}
							m_translate_start = time;
							if(m_translate_repeat_count != 0){
								m_translate_repeat_current++;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Restarts the scale channel from explicit endpoints, replacing any running scale tween.
	/// </summary>
	public void Scale(Vector3 scale_from, Vector3 scale_to, float duration, float delay, EasingType easing, int repeat, bool pingpong, bool realtime = false) {
		m_scale_realtime = realtime;
		if(realtime){
			m_scale_start = Time.realtimeSinceStartup;
		}else{
			m_scale_start = Time.time;
		}
		m_scale_from = scale_from;
		m_scale_to = scale_to;
		m_scale_duration = duration;
		m_scale_delay = delay;
		m_scale_easing = easing;
		m_scale_repeat_count = repeat;
		// The counter starts at 1 because the pass that is starting counts as the first.
		m_scale_repeat_current = 1;
		m_scale_pingpong = pingpong;
		m_scale_firstpass = true;
		m_is_scaling = true;
	}
	
	/// <summary>
	/// Starts from the scale at call time, so a running scale tween that is interrupted carries on
	/// from its current size.
	/// </summary>
	public void ScaleTo(Vector3 scale_to, float duration, float delay, EasingType easing, int repeat, bool pingpong, bool realtime = false){
		m_scale_realtime = realtime;
		if(realtime){
			m_scale_start = Time.realtimeSinceStartup;
		}else{
			m_scale_start = Time.time;
		}
		m_scale_from = transform.localScale;
		m_scale_to = scale_to;
		m_scale_duration = duration;
		m_scale_delay = delay;
		m_scale_easing = easing;
		m_scale_repeat_count = repeat;
		m_scale_repeat_current = 1;
		m_scale_pingpong = pingpong;
		m_scale_firstpass = true;
		m_is_scaling = true;
	}

	/// <summary>
	/// The defaults give a single forward pass on scaled time.
	/// </summary>
	public void	Fade(float fade_from, float fade_to, float duration, float delay, EasingType easing, int repeat = 1, bool pingpong = false, bool realtime = false){
		m_fade_realtime = realtime;
		if(realtime){
			m_fade_start = Time.realtimeSinceStartup;
		}else{
			m_fade_start = Time.time;
		}	
		m_fade_from = fade_from;
		m_fade_to = fade_to;
		m_fade_duration = duration;
		m_fade_delay = delay;
		m_fade_easing = easing;
		m_fade_repeat_count = repeat;
		m_fade_repeat_current = 1;
		m_fade_pingpong = pingpong;
		m_fade_firstpass = true;
		m_is_fading = true;
	}
	
	public void FadeTo(float fade_to, float duration, float delay, EasingType easing, int repeat, bool pingpong, bool realtime = false){
		m_fade_realtime = realtime;
		if(realtime){
			m_fade_start = Time.realtimeSinceStartup;
		}else{
			m_fade_start = Time.time;
		}
		// Reads the alpha now, so a fade that is interrupted continues from where it visibly is.
		m_fade_from = m_widget.alpha;
		m_fade_to = fade_to;
		m_fade_duration = duration;
		m_fade_delay = delay;
		m_fade_easing = easing;
		m_fade_repeat_count = repeat;
		m_fade_repeat_current = 1;
		m_fade_pingpong = pingpong;
		m_fade_firstpass = true;
		m_is_fading = true;
	}

	public void Rotate(float rotate_from, float rotate_to, float duration, float delay, EasingType easing, int repeat, bool pingpong, bool realtime = false){
		m_rotate_realtime = realtime;
		if(realtime){
			m_rotate_start = Time.realtimeSinceStartup;			
		}else{
			m_rotate_start = Time.time;
		}
		m_rotate_from = rotate_from;
		m_rotate_to = rotate_to;
		m_rotate_duration = duration;
		m_rotate_delay = delay;
		m_rotate_easing = easing;
		m_rotate_repeat_count = repeat;
		m_rotate_repeat_current = 1;
		m_rotate_pingpong = pingpong;
		m_rotate_firstpass = true;
		m_is_rotating = true;
	}
	
	public void RotateTo(float rotate_to, float duration, float delay, EasingType easing, int repeat, bool pingpong, bool realtime = false){
		m_rotate_realtime = realtime;
		if(realtime){
			m_rotate_start = Time.realtimeSinceStartup;			
		}else{
			m_rotate_start = Time.time;
		}
		// Unity returns euler angles in the 0 to 360 range. A target of 10 from a current angle of
		// 350 therefore spans the numbers 350 down to 10, not the 20-degree short way.
		m_rotate_from = transform.rotation.eulerAngles.z;
		m_rotate_to = rotate_to;
		m_rotate_duration = duration;
		m_rotate_delay = delay;
		m_rotate_easing = easing;
		m_rotate_repeat_count = repeat;
		m_rotate_repeat_current = 1;
		m_rotate_pingpong = pingpong;
		m_rotate_firstpass = true;
		m_is_rotating = true;
	}

	public void Translate(Vector3 translate_from, Vector3 translate_to, float duration, float delay, EasingType easing, int repeat, bool pingpong, bool realtime = false) {
		m_translate_realtime = realtime;
		if(realtime){
			m_translate_start = Time.realtimeSinceStartup;
		}else{
			m_translate_start = Time.time;
		}
		m_translate_from = translate_from;
		m_translate_to = translate_to;
		m_translate_duration = duration;
		m_translate_delay = delay;
		m_translate_easing = easing;
		m_translate_repeat_count = repeat;
		m_translate_repeat_current = 1;
		m_translate_pingpong = pingpong;
		m_translate_firstpass = true;
		m_is_translating = true;
	}
	
	public void TranslateTo(Vector3 translate_to, float duration, float delay, EasingType easing, int repeat, bool pingpong, bool realtime = false) {
		m_translate_realtime = realtime;
		if(realtime){
			m_translate_start = Time.realtimeSinceStartup;
		}else{
			m_translate_start = Time.time;
		}	
		// Starts from the current local position, so repeated calls chain smoothly.
		m_translate_from = transform.localPosition;
		m_translate_to = translate_to;
		m_translate_duration = duration;
		m_translate_delay = delay;
		m_translate_easing = easing;
		m_translate_repeat_count = repeat;
		m_translate_repeat_current = 1;
		m_translate_pingpong = pingpong;
		m_translate_firstpass = true;
		m_is_translating = true;
	}

	/// <summary>
	/// If a fade is running and past its delay, the next Update overwrites this alpha.
	/// </summary>
	public void Hide() {
		m_widget.alpha = 0f;
	}

	public void Show() {
		m_widget.alpha = 1f;
	}
}
