/*
 * A menu screen that shows either help or about content, chosen by the Show parameter. Background
 * and menu music are set up only from the second enable onward.
 */
using System.Collections.Generic;

using UnityEngine;

using Assets.Scripts.AddScripts;



public class ScreenBangzhuCtrl : MenuScreen
{

	public UILabel IconLabel;

	public GameObject BangzhuLabel;

	public GameObject GuanyuLabel;

	/// <summary>
	/// Cleared by the first OnDisable, so the first enable and disable skip the background work.
	/// </summary>
	private bool _isFirst = true;

	

	public override void Start(){

		base.Start();

	}

	

	public override void OnEnable(){

		base.OnEnable();

		if(!_isFirst){

			UiCtrl.Instance.ShowAllBg(false,this.transform);

			GameManager.instance.m_music.Play(MusicManager.Track.MENU);

		}

	}

	

	public override void OnDisable(){

		base.OnDisable();

		// The first disable only clears the flag, so DestoryAllBg runs only after a matching
		// ShowAllBg.
		if(!_isFirst){

			UiCtrl.Instance.DestoryAllBg();

		}

		else{

			_isFirst = false;

		}



	}

	

	public override void Show(string param = null){

		base.Show(param);

		// Any other parameter leaves the earlier content visible.
		if (param == "bangzhu"){

			SetBangzhu();

		}

		else if (param == "guanyu")

		{

			SetGuanyu();

		}
	}



	

	public void SetBangzhu(){



		IconLabel.text = "帮  助";

		BangzhuLabel.SetActive(true);

		GuanyuLabel.SetActive(false);

	}

	

	public void SetGuanyu(){



		IconLabel.text = "关  于";

		BangzhuLabel.SetActive(false);

		GuanyuLabel.SetActive(true);

	}

	

	

	public override void OnClick (GameObject button)

	{

		base.OnClick (button);

		switch (button.name)

		{

		case "BtnReturn":

			m_menuManager.Back ();

			break;


		case "BtnAddCoin":

			m_menuManager.SetScreen ("ScreenShangdian");

			break;


		default:

			break;

		}

	}

}
