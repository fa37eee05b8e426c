/*
 * A singleton whose Update drives four frame-based UI effects: alpha flashing of registered
 * sprites, a swinging hammer with an expanding glow, a periodic rotation shake, and random alpha
 * changes on a group of sprites. Callers register targets through the Start* and Stop* methods.
 * Instance is assigned in Start, so calls made before that find it null. All flashing sprites
 * share one alpha counter, so they pulse in step.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.AddScripts;

namespace Assets.Scripts.AddScripts {
public class ShanshuoCtrl : MonoBehaviour 
{
	private List<UISprite> _targetYanwuLists;

	private int _doudongTime;

	private float _doudongRotZ;

	private float _doudongFangxiang = -2.0f;

	private Transform _doudongTran;

	private List<UISprite> _spriteList;

	public static ShanshuoCtrl Instance;

	/// <summary>
	/// Shared alpha for every flashing sprite; _colorFangxiang is its step per frame.
	/// </summary>
	private int _colorA  = 0;

	private int _colorFangxiang = 14;

	// Use this for initialization
	void Start () {
		Instance = this;
		_targetYanwuLists = new List<UISprite>();
		_spriteList = new List<UISprite>();
	}
	
	/// <summary>
	/// 开始闪烁
	/// </summary>
	/// <param name="shangshuo">闪烁</param>
	public void StartShanshuo(UISprite shangshuo)
	{
		if (_spriteList.Contains(shangshuo))
		{
			return;
		}
		_colorA = 0;
		_spriteList.Add(shangshuo);
	}

	/// <summary>
	/// 结束闪烁
	/// </summary>
	/// <param name="shangshuo"></param>
	public void StopShanshuo(UISprite shangshuo)
	{
		// Leaves the removed sprite at alpha 0 and also resets the shared phase for the sprites
		// that remain.
		_colorA = 0;
		shangshuo.color = new Color32(255,255,255,(byte)_colorA);
		_spriteList.Remove(shangshuo);
	}


	/*以下强化相关*/
	private bool _isQianghua;
	private int _qianghuaTime;

	private Transform _targetChui;

	private Transform _targetGuang;

	private float _rotZ;

	private float _scale;

	private float _qianghuaColorA = 255.0f;

	/// <summary>
	/// Handles only one target at a time, replacing any earlier one; the glow is the sibling
	/// "BackGuang" found through the hammer's parent.
	/// </summary>
	public void StartQianghuaDonghua(Transform targetChui)
	{
		_rotZ = 0f;
		_targetChui = targetChui;
		_targetGuang = _targetChui.parent.FindChild("BackGuang");
		targetChui.localRotation = Quaternion.Euler(new Vector3(0f,0f,_rotZ));
	}

	public void StopQianghuaDonghua(Transform targetChui)
	{
		// Stops only if the given transform is the current target; it resets the rotation and
		// hides the glow.
		if (_targetChui == targetChui)
		{
			_rotZ = 0f;
			targetChui.localRotation = Quaternion.Euler(new Vector3(0f,0f,_rotZ));
			_targetGuang.gameObject.SetActive(false);
			_targetChui = null;
			_targetGuang = null;

		}
	}

	public void StartDoudong(Transform targetDoudong)
	{
		_doudongTran = targetDoudong;
		_doudongTime = 0;
		_doudongRotZ = 0;
		_doudongFangxiang = -4f;
	}

	public void StopDoudong(Transform targetDoudong)
	{
		if (_doudongTran == targetDoudong)
		{
			_doudongRotZ = 0f;
			_doudongTran.localRotation = Quaternion.Euler(new Vector3(0f,0f,_doudongRotZ));
			_doudongTran = null;
		}
	}

	public void StartYanwu(Transform targetYanwuPartent)
	{
		// Adds every UISprite found by GetComponentsInChildren, which includes the parent's own
		// sprite.
		_targetYanwuLists.AddRange(targetYanwuPartent.GetComponentsInChildren<UISprite>());
	}

	public void StopYanwu()
	{
		_targetYanwuLists.Clear();
	}
	
	/// <summary>
	/// Each frame picks one random sprite and eases its colour toward a random alpha from 0 to 255,
	/// since the integer Random.Range excludes its maximum.
	/// </summary>
	private void Yanwu()
	{
		if (_targetYanwuLists.Count > 0)
		{
			var yanwu = _targetYanwuLists[UnityEngine.Random.Range(0, _targetYanwuLists.Count)];
			yanwu.color =
				Easing.Apply(yanwu.color, new Color32(255, 255, 255, (byte)UnityEngine.Random.Range(0, 256)), 1.0f,
					2.0f, EasingType.LINEAR);
			
					
		}
	}

	/// <summary>
	/// Frames 1–84 swing by 4 degrees per frame, reversing beyond ±20. From frame 85 the angle is
	/// set to 0 and the counter jumps to 90, so the transform rests until frame 201 restarts the
	/// cycle.
	/// </summary>
	private void Doudong()
	{
		if (_doudongTran != null)
		{
			_doudongTime++;
			if (_doudongTime < 90)
			{
				if (_doudongRotZ < -20)
				{
					_doudongFangxiang = 4;
				}
				else if(_doudongRotZ > 20)
				{
					_doudongFangxiang = -4;
				}
				_doudongRotZ += _doudongFangxiang;
				if (_doudongTime > 84)
				{
					if (_doudongRotZ < 4f || _doudongRotZ > -4f)
					{
						_doudongRotZ = 0f;
						_doudongTime = 90;
					}
				}
			}
			else if (_doudongTime > 200)
			{
				_doudongTime = 0;
			}
			_doudongTran.localRotation = Quaternion.Euler(new Vector3(0f,0f,_doudongRotZ));
		}
	}

	/// <summary>
	/// Runs a 20-frame cycle. The hammer turns 1 degree per frame for frames 1–10 and back for
	/// frames 11–20. The glow appears at frame 6 at scale 0 and alpha 255, grows by 10 per frame
	/// through frame 13, reaching 70 with alpha 165, and is hidden at frame 14. Frame 21 resets the
	/// cycle.
	/// </summary>
	private void QianghuaDonghua()
	{
		if (_targetChui != null)
		{
			_qianghuaTime++;
			if (_qianghuaTime < 11)
			{
				if (_qianghuaTime == 6)
				{
					_targetGuang.gameObject.SetActive(true);
					_scale = 0.0f;
					_qianghuaColorA = 255 ;
				}
				else if(_qianghuaTime >6)
				{
					_scale += 10f;
				}
				_rotZ +=1;
			}
			else if (_qianghuaTime < 21)
			{
				if (_qianghuaTime == 14)
				{
					_targetGuang.gameObject.SetActive(false);
				}
				else if (_qianghuaTime < 14)
				{
					_scale += 10f;
					_qianghuaColorA -= 30f;
					
				}
				_rotZ -=1;
			}
			else
			{
				_qianghuaTime = 0;
				_rotZ = 0f;
			}
			_targetChui.localRotation = Quaternion.Euler(new Vector3(0,0,_rotZ));
			_targetGuang.localScale = new Vector3(_scale,_scale,_scale);
			_targetGuang.GetComponent<UISprite>().color = new Color32(255,255,255,(byte)_qianghuaColorA);
			
		}
	}

	/// <summary>
	/// Bounces the alpha by 14: it rises while below 15 and falls once above 240, so starting from
	/// 0 it moves between 14 and 252, which stays inside the byte range.
	/// </summary>
	private void Shanshuo()
	{
		if (_spriteList.Count > 0)
		{
			if (_colorA < 15)
			{
				_colorFangxiang  = 14;
			}
			else if (_colorA > 240)
			{
				_colorFangxiang = -14;
			}
			_colorA += _colorFangxiang;
			foreach (UISprite shangshuo in _spriteList)
			{
				shangshuo.color = new Color32(255,255,255,(byte)_colorA);
				
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// All four effects advance once per frame in this fixed order.
		Shanshuo();
		QianghuaDonghua();
		Doudong();
		Yanwu();
	}

	}
}
