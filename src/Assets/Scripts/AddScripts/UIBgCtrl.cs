/*
 * A header bar: at Start it shows PlayerData's coins and trophies, each frame it moves the cloud
 * children right and wraps them around, and it forwards button clicks as an "OnClick" message to
 * the GameObject set through SetSendMessageGO.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.AddScripts {
public class UIBgCtrl : MonoBehaviour {

	private List<Transform> _quanList;
	private List<Transform> _yunList;

	/// <summary>
	///可以用来更改金币数量
	/// </summary>
	public UILabel CoinLabel;

	/// <summary>
	///可以用来更改奖杯数量
	/// </summary>
	public UILabel JiangbeiLabel;
	
	public Transform QuanAll;
	public Transform YunAll;

	private GameObject _sendMessageGO;
	
	// Use this for initialization
	public void Start () 
	{

		_quanList = GetChilds(QuanAll);
		_yunList = GetChilds(YunAll);

		// 拉去数据进来
		SetCoins(PlayerData.m_currencyGold);
		SetJiangBeis(PlayerData.m_JiangBeiShu);

	}

	public void SetSendMessageGO(GameObject go)
	{
		_sendMessageGO = go;
	}

	public void SetCoins(int coin)
	{
		CoinLabel.text = System.Convert.ToString(coin);

	}

	public void HiddenAddCoinBtn()
	{
		CoinLabel.transform.parent.FindChild("BtnAddCoin").gameObject.SetActive(false);
	}

	public void SetJiangBeis(int jiangbei)
	{
		JiangbeiLabel.text = System.Convert.ToString(jiangbei);
	}

	private List<Transform> GetChilds(Transform target)
	{
		List<Transform> children = new List<Transform>();
		int childCount = target.childCount;
		for (int i = 0; i < childCount; i++)
		{
			children.Add(target.GetChild(i));
		}
		return children;
	}
	
	// Update is called once per frame
	void Update () {
		Yidong();
	}

	/// <summary>
	/// Each cloud moves 1 unit per frame; past x 700 it jumps to -800 and keeps its y.
	/// </summary>
	private void Yidong()
	{
		foreach (var yun in _yunList)
		{
			yun.localPosition += new Vector3(1f,0,0);
			if (yun.localPosition.x > 700f)
			{
				yun.localPosition = new Vector3(-800f,yun.localPosition.y, 0f);
			}
		}
	}
	
	private void Xuanzhuan()
	{
		foreach (var quan in _quanList)
		{
			quan.localRotation = Quaternion.Euler(quan.localRotation.eulerAngles + new Vector3(0,0,1f));
		}
	}
	
	
	
	/// <summary>
	/// 按钮的统一点击事件
	/// </summary>
	/// <param name="btnGO"></param>
	public void OnBtnClick(GameObject btnGO)
	{
		// _sendMessageGO must be set through SetSendMessageGO before the first click.
		_sendMessageGO.SendMessage("OnClick", btnGO);
	}
}
}
