/*
 * Drives a menu screen that shows one of four characters at a time; _index (0–3) selects from the
 * parallel name and sprite arrays, and the names are also keys into the PlayerData dictionaries.
 * Every change of character goes through WujiangInfo. It toggles the locked or unlocked button
 * set, builds six stat records for the current level and, when a preview applies, the next level,
 * and then redraws the light rows. Update compares _index with _updateIndex to refresh the arrow
 * buttons once per change, and it steps a frame-counted pop-up animation started by
 * SetQianghuaLable. All flashing and hammer effects are delegated to ShanshuoCtrl.Instance, so
 * that singleton must already be assigned when these methods run.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.AddScripts;

namespace Assets.Scripts.AddScripts
{
	public class ScreenWujiangjiemianCtrl : MenuScreen {

		/// <summary>
		/// Enabled only while the shown level is below _wujiangDingjiMax; its child "chui" is the
		/// transform that ShanshuoCtrl animates.
		/// </summary>
		public Collider ColliderBtnQianghua;
	
		/// <summary>
		/// Result pop-up; its child "Bg" sprite switches between the unlock result and the upgrade
		/// result.
		/// </summary>
		public Transform QianghuaTran;

		private Transform _qianghuaChui;
	
		private string[] _spriteStrings;
		private string[] _nameStrings;

		/// <summary>
		/// One name sprite per character; the selected one gets the "01" sprite and the previously
		/// selected one is set back to "02".
		/// </summary>
		public UISprite[] XingmingGOSprites;

		public UILabel LvLabel;
		public UILabel SuoLabel;

		public UISprite PlayerPicture;

		/// <summary>
		/// Seven objects toggled as two opposite sets by Ifjiesuo; [2] holds the price label
		/// "suoLabel" and [4] holds the flashing "Backguang" sprite.
		/// </summary>
		public GameObject[] JiesuoGOs;

		/// <summary>
		/// [0] is the steady light template and [1] is the flashing preview light template.
		/// </summary>
		public GameObject[] LightGOs;

		/// <summary>
		/// One row per stat; SetShuxings reads shuxings[i] for every parent, so there must be no
		/// more parents than the six stats GetShuxings returns.
		/// </summary>
		public Transform[] ShuxingParents;

		/// <summary>
		/// [0] is hidden on the first character and [1] on the last; BtnToLeft and BtnToRight move
		/// _index within 0–3.
		/// </summary>
		public GameObject[] FangxiangBtnGO;

		/// <summary>
		/// Every light clone currently shown, so the next SetPlayerInfos can destroy them before it
		/// draws new ones.
		/// </summary>
		private List<GameObject> _lightGOList;

		private int _index;

		/// <summary>
		/// Gold cost of the shown character; Ifjiesuo sets it to 0 when the character is unlocked,
		/// and JiesuoWujiang compares it against the player's gold.
		/// </summary>
		private int _jiesuoxiaohaoGold;

	
		private int[] _wujiangjiesuojiage;

		public static ScreenWujiangjiemianCtrl Instance;

		/// <summary>
		/// The light clones registered with ShanshuoCtrl, kept so they can be unregistered before
		/// they are destroyed.
		/// </summary>
		private List<UISprite> _shanshuoLight; 

		private bool _isJieshuo;

		private UISprite _jinengBtn;

		// 这里的更新控制是因为第一次的时候要更新,所以只能在Update里去写
		private int _updateIndex = -1;

		/// <summary>
		/// Frame counter for the result pop-up, reset by SetQianghuaLable.
		/// </summary>
		private int _qianghuanTi;

		private bool _isQianghua;

		/// <summary>
		/// OnEnable skips its work while this is true; the SetActive(false) in Start fires
		/// OnDisable, which clears it, so later enables and disables do the full setup and
		/// teardown.
		/// </summary>
		private bool _isFirst = true;

		private int _wujiangDingjiMax = 10;

		private float _qianghuaScale = 0.1f;

		/// <summary>
		/// Start deactivates the screen partway through; the lists and cached child lookups after
		/// SetActive(false) still run in the same call.
		/// </summary>
		public override void Start()
		{
			base.Start ();
			HiddenQianghuaLable();
			Instance = this;
			// Unlock prices indexed like _nameStrings; Ifjiesuo shows a separate fixed text for
			// index 3.
			_wujiangjiesuojiage = new int[]{0,30000,50000,10};
			_nameStrings = new[]{"刘备", "诸葛亮", "关羽","赵云"};
			_spriteStrings = new []{"UI_sanguo_wujiangluibei", "UI_sanguo_wujiangzhuge", "UI_sanguo_wujiangguanyu","UI_sanguo_wujiangzhaoyun"};
			this.gameObject.SetActive(false);
			_lightGOList = new List<GameObject>();
			_shanshuoLight = new List<UISprite>();
			_jinengBtn = JiesuoGOs[4].transform.FindChild("Backguang").GetComponent<UISprite>();
			_qianghuaChui = ColliderBtnQianghua.transform.FindChild("chui");

		}

		/// <summary>
		/// Restarts the pop-up from scale 0.1 and frame 0; from then on Update advances it each
		/// frame.
		/// </summary>
		public void SetQianghuaLable(bool isjiesuo)
		{
			QianghuaTran.FindChild("Bg").GetComponent<UISprite>().spriteName = isjiesuo ? "UI_sanguo_jiesuochenggong": "UI_sanguo_qianghuachenggong";
			_qianghuaScale = 0.1f;
			QianghuaTran.localScale = new Vector3(_qianghuaScale,_qianghuaScale,_qianghuaScale);
			QianghuaTran.gameObject.SetActive(true);
			_isQianghua = true;
			_qianghuanTi = 0;
		}

		/// <summary>
		/// Grows the scale by 0.2 per frame: starting from 0.1 it passes 2.0 after ten frames
		/// (2.1), and the next frame clamps it to 2.0.
		/// </summary>
		private void QianghuaDonghua()
		{
			if (_qianghuaScale < 2.0f)
			{
				_qianghuaScale += 0.2f;
				QianghuaTran.localScale = new Vector3(_qianghuaScale,_qianghuaScale,_qianghuaScale);
			}
			else
			{
				_qianghuaScale = 2.0f;
				QianghuaTran.localScale = new Vector3(_qianghuaScale,_qianghuaScale,_qianghuaScale);
			}
		}

		private void HiddenQianghuaLable()
		{
			QianghuaTran.gameObject.SetActive(false);
		}
		
		// Update is called once per frame
		public override void Update () 
		{
			base.Update ();
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				UiCtrl.Instance.QuitGameToNewUI(m_menuManager,"ScreenFengmian");
			}

			// Pop-up timeline: frames 1–39 animate, frames 40–50 hold, and on frame 51 it is
			// hidden and reset.
			if (_isQianghua)
			{
				_qianghuanTi ++;
				if (_qianghuanTi < 40)
				{
					QianghuaDonghua();
				}
				else if(_qianghuanTi > 50)
				{
					HiddenQianghuaLable();
					_isQianghua = false;
					_qianghuanTi = 0;
				}
			}

			// _updateIndex starts at -1, so the first Update always refreshes the arrows; after
			// that they refresh only when _index changes.
			if (_index != _updateIndex)
			{
				_updateIndex = _index;
				// At index 0 only arrow [1] stays visible and flashing, at index 3 only [0], and
				// in between both are shown and flashing.
				if (_index == 0)
				{
					FangxiangBtnGO[0].SetActive(false);
					FangxiangBtnGO[1].SetActive(true);
					ShanshuoCtrl.Instance.StartShanshuo(FangxiangBtnGO[1].transform.FindChild("Backguang").GetComponent<UISprite>());
					ShanshuoCtrl.Instance.StopShanshuo(FangxiangBtnGO[0].transform.FindChild("Backguang").GetComponent<UISprite>());
				}
				else if (_index == 3)
				{
					FangxiangBtnGO[1].SetActive(false);
					FangxiangBtnGO[0].SetActive(true);
					ShanshuoCtrl.Instance.StartShanshuo(FangxiangBtnGO[0].transform.FindChild("Backguang").GetComponent<UISprite>());
					ShanshuoCtrl.Instance.StopShanshuo(FangxiangBtnGO[1].transform.FindChild("Backguang").GetComponent<UISprite>());
				}
				else
				{
					FangxiangBtnGO[0].SetActive(true);
					FangxiangBtnGO[1].SetActive(true);
					ShanshuoCtrl.Instance.StartShanshuo(FangxiangBtnGO[1].transform.FindChild("Backguang").GetComponent<UISprite>());
					ShanshuoCtrl.Instance.StartShanshuo(FangxiangBtnGO[0].transform.FindChild("Backguang").GetComponent<UISprite>());
				}
			}

		}

		public override void OnEnable()
	    {
	        base.OnEnable();
	        // On later enables, shows the backgrounds, reopens the character saved in
	        // PlayerData.m_SelectWuJiangNum and plays the store track.
	        if (!_isFirst)
	        {
	            UiCtrl.Instance.ShowAllBg(false,this.transform);
				WujiangInfo(PlayerData.m_SelectWuJiangNum);
	            GameManager.instance.m_music.Play(MusicManager.Track.STORE);//商店音乐
	        }
	    }

		public override void OnDisable()
	    {
	        base.OnDisable();
	        if (!_isFirst)
	        {
	            UiCtrl.Instance.DestoryAllBg();
				// Saves the shown character so that the next OnEnable reopens the same one.
				PlayerData.m_SelectWuJiangNum = _index;
				HiddenQianghuaLable();
	        }
	        else
	        {
	            _isFirst = false;
	        }
	    }

		
		/// <summary>
		/// 如果已经解锁了.那么就显示一套按钮 未解锁.则显示另一套按钮
		/// </summary>
		public void Ifjiesuo(bool isjiesuo, int index)
		{
			if (isjiesuo)//解锁
			{
				JiesuoGOs[0].SetActive(true);
				JiesuoGOs[1].SetActive(true);
				JiesuoGOs[2].SetActive(false);
				JiesuoGOs[3].SetActive(false);
				JiesuoGOs[4].SetActive(true);
				JiesuoGOs[5].SetActive(true);
				JiesuoGOs[6].SetActive(false);
				ShanshuoCtrl.Instance.StartShanshuo(_jinengBtn);
				_jiesuoxiaohaoGold = 0;
				_isJieshuo = true;
			}
			else
			{
				if (index == 3)
				{
					JiesuoGOs[2].transform.FindChild("suoLabel").GetComponent<UILabel>().text = 10 + "元解锁";
				}
				else
				{
					// The price is shown in units of 10000; for example 30000 / 10000.0f gives "3"
					// followed by the suffix text.
					JiesuoGOs[2].transform.FindChild("suoLabel").GetComponent<UILabel>().text = _wujiangjiesuojiage[index] / 10000.0f + "万两黄金解锁";
				}
				_jiesuoxiaohaoGold = _wujiangjiesuojiage[index];
				JiesuoGOs[0].SetActive(false);
				JiesuoGOs[1].SetActive(false);
				JiesuoGOs[2].SetActive(true);
				JiesuoGOs[3].SetActive(true);
				JiesuoGOs[4].SetActive(false);
				JiesuoGOs[5].SetActive(false);
				JiesuoGOs[6].SetActive(true);
				ShanshuoCtrl.Instance.StopShanshuo(_jinengBtn);
				_isJieshuo = false;
			}
		}
		
		/// <summary>
		/// Instantiates the template under the parent and sets its local position, Euler rotation
		/// and scale.
		/// </summary>
		private GameObject CloneGO(GameObject targetGO, Transform parent, Vector3 positionV3, Vector3 rotateV3,
			Vector3 scaleV3)
		{
			var clone = Instantiate(targetGO) as GameObject;
			clone.transform.parent = parent;
			clone.transform.localPosition = positionV3;
			clone.transform.localRotation = Quaternion.Euler(rotateV3);
			clone.transform.localScale = scaleV3;
			return clone;
		}

		/// <summary>
		/// First removes the previous light clones and their flash registrations; next-level stats
		/// are fetched only when the level is below the maximum and the character is unlocked, and
		/// otherwise shuxingsNext stays null and no preview is drawn.
		/// </summary>
		public void SetPlayerInfos(int index, int lv,
			Shuxing[] shuxings)
		{
			Shuxing[] shuxingsNext = null;
			if (_lightGOList.Count > 0)
			{
				foreach (GameObject lightGO in _lightGOList)
				{
					Destroy(lightGO);
				}

				foreach (UISprite uiSprite in _shanshuoLight)
				{
					ShanshuoCtrl.Instance.StopShanshuo(uiSprite);
				}
				
				_lightGOList.Clear();
				_shanshuoLight.Clear();
			}

			if (lv < _wujiangDingjiMax)
			{
				string yingxiong = _nameStrings[index];
				if (PlayerData.m_WuJiangJieSuoDic[yingxiong])
				{
					shuxingsNext = GetShuxings(yingxiong, PlayerData.m_WuJiangLvDic[yingxiong] + 1);
				}
				ColliderBtnQianghua.enabled = true;
				ShanshuoCtrl.Instance.StartQianghuaDonghua(_qianghuaChui);
			}
			else
			{
				ColliderBtnQianghua.enabled = false;
				ShanshuoCtrl.Instance.StopQianghuaDonghua(_qianghuaChui);
			}

			// Here _index still holds the previously shown character, because WujiangInfo assigns
			// it only after this call, so the old name sprite is reset before the new one is
			// highlighted.
			XingmingGOSprites[_index].spriteName = "UI_sanguo_wujianganjian02";
			XingmingGOSprites[index].spriteName = "UI_sanguo_wujianganjian01";
			PlayerPicture.spriteName = _spriteStrings[index];
			LvLabel.text = lv < _wujiangDingjiMax ? "LV." + lv : "满级";
			SetShuxings(shuxings, shuxingsNext);
		}

		/// <summary>
		/// When there is no next level, a sentinel with Value -1 tells SetShuxing not to draw
		/// preview lights.
		/// </summary>
		private void SetShuxings(Shuxing[] shuxings, Shuxing[] shuxingsNext)
		{
			for (int i = 0; i < ShuxingParents.Length; i++)
			{
				if (shuxingsNext == null)
				{
					var equalShuxing = new Shuxing();
					equalShuxing.Value = -1;
					equalShuxing.AllValue = -1;
					SetShuxing(i, shuxings[i], equalShuxing);
				}
				else
				{
					SetShuxing(i, shuxings[i],shuxingsNext[i]);
				}
			}
		}

		// Shuxing.Value * 10 / Shuxing.AllValue  亮几个灯
		private void SetShuxing(int index, Shuxing shuxing, Shuxing shuxingNext)
		{
			if (shuxing.AllValue != 0)
			{
				// now
				int now = shuxing.Value * 10 / shuxing.AllValue;
				
				// next
				int next = now;
				// A preview is drawn only when the next value differs from the current one and is
				// not the -1 sentinel.
				if (shuxing.Value != shuxingNext.Value && shuxingNext.Value != -1)
				{
					next = shuxingNext.Value * 10 / shuxingNext.AllValue;
				}

				Transform lightParent = ShuxingParents[index].FindChild("Lights");
				ShuxingParents[index].FindChild("Label2").GetComponent<UILabel>().text = shuxing.Value + "/";
				ShuxingParents[index].FindChild("Label3").GetComponent<UILabel>().text = System.Convert.ToString(shuxing.AllValue);

				bool isShanshuo = false;
				GameObject go = LightGOs[0];
				// Lights are placed 13 units apart along x; from i == now onward the loop switches
				// to the flashing template and registers each clone with ShanshuoCtrl.
				for (int i = 0; i < next; i++)
				{
					if (i >= now)
					{
						isShanshuo = true;
						go = LightGOs[1];
					}
					// 克隆亮灯
					GameObject lightGO = CloneGO(go, lightParent, new Vector3((i * 13), 0f, 0f),new Vector3(0, 0f, 0f), go.transform.localScale);
					_lightGOList.Add(lightGO);
					if (isShanshuo)
					{
						_shanshuoLight.Add(lightGO.GetComponent<UISprite>());
						ShanshuoCtrl.Instance.StartShanshuo(lightGO.GetComponent<UISprite>());
					}

				}
			}
		}

	/// <summary>
	/// 解锁武将
	/// </summary>
	/// <param name="index"></param>
	/// <param name="isRmb"></param>
	public void JiesuoWujiang(int index, bool isRmb)
	{
		if (index == 3 && !isRmb)
		{
			ConnectEclipseCtrl.Instance.Tanchukuang("10元购买赵云，是否确认购买？", "maizhaoyun");
		}
		else if (PlayerData.m_currencyGold >= _jiesuoxiaohaoGold || isRmb)
		{
			PlayerData.m_WuJiangJieSuoDic[_nameStrings[index]] = true;
			SetQianghuaLable(true);
			if (!isRmb)
			{
				int now = PlayerData.m_currencyGold;
				PlayerData.m_currencyGold -= _jiesuoxiaohaoGold;
				GlobalMethod.Instance.CallAndroid("VirtualCurrencyBuy", "解锁武将,游戏物品," + _jiesuoxiaohaoGold.ToString() + ",黄金," + PlayerData.m_currencyGold.ToString());
				GlobalMethod.Instance.GunDong(now, PlayerData.m_currencyGold, 0.5f, UiCtrl.Instance.m_UIBgCtrl.CoinLabel);
				
			}
			WujiangInfo(index);
		}
		else
		{
			UiCtrl.Instance.ShowQuerenkuang(this.transform);
        }
	}

		/// <summary>
		/// 强化武将
		/// </summary>
		/// <param name="index"></param>
		public void QianghuaShuxing(int index)
		{
			if (PlayerData.m_WuJiangLvDic[_nameStrings[_index]] < _wujiangDingjiMax)
			{
				string yingxiong = _nameStrings[index];
				GlobalMethod.Instance.WuJiangNengLiUpgrade(yingxiong);

			WujiangInfo(index);
			SetQianghuaLable(false);
			}
			else
			{
				ColliderBtnQianghua.enabled = false;
				ShanshuoCtrl.Instance.StopQianghuaDonghua(_qianghuaChui);
			}
		}

		// 武将信息
		private void WujiangInfo(int index)
		{
			Ifjiesuo(PlayerData.m_WuJiangJieSuoDic[_nameStrings[index]], index);
			string yingxiong = _nameStrings[index];
			Shuxing[] shuxings = GetShuxings(yingxiong, PlayerData.m_WuJiangLvDic[yingxiong]);
			SetPlayerInfos(index, PlayerData.m_WuJiangLvDic[_nameStrings[index]], shuxings);
			_index = index;
		}
		
		/// <summary>
		/// Pairs each stat at level jinengIndex with the same stat at the maximum level, which
		/// becomes AllValue; rows 0–5 are life, mana, attack, defence, critical and recover.
		/// </summary>
		private Shuxing[] GetShuxings(string yingxiong, int jinengIndex)
		{
			WuJiangBase wuJiangBase = GlobalMethod.Instance.GetWuJiangAblity(yingxiong,jinengIndex);
			WuJiangBase maxWubase = GlobalMethod.Instance.GetWuJiangAblity(yingxiong,_wujiangDingjiMax);
			Shuxing[] shuxings = new Shuxing[6];
			shuxings[0] = SetShuzhi(0, wuJiangBase.m_Life,maxWubase.m_Life);
			shuxings[1] = SetShuzhi(1, wuJiangBase.m_Mana,maxWubase.m_Mana);
			shuxings[2] = SetShuzhi(2, wuJiangBase.m_Attack,maxWubase.m_Attack);
			shuxings[3] = SetShuzhi(3, wuJiangBase.m_Defence,maxWubase.m_Defence);
			shuxings[4] = SetShuzhi(4 , wuJiangBase.m_Critical,maxWubase.m_Critical);
			shuxings[5] = SetShuzhi(5, wuJiangBase.m_Recover,maxWubase.m_Recover);
			return shuxings;
			
		}
		
		/// <summary>
		/// 一共能作用的数据大小.index = 0 - 5
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		/// <param name="allValue"></param>
		/// <returns></returns>
		private Shuxing SetShuzhi(int index, int value, int allValue)
		{
			Shuxing shuxing = new Shuxing();
			shuxing.Value = value;
			shuxing.AllValue = allValue;
			return shuxing;
		}
		
		/// <summary>
		/// Value is the stat at the chosen level and AllValue is the same stat at the maximum
		/// level; Value -1 marks "no next level".
		/// </summary>
		public struct Shuxing
		{
			public int Value;
			public int AllValue;
		}
		
		void SelectWujiang(int index)
		{
			WujiangInfo(index);
			HiddenQianghuaLable();
			_index = index;

		}
		
		/// <summary>
		/// Dispatches on the clicked GameObject's name.
		/// </summary>
		public override void OnClick (GameObject btnGO)
		{
			base.OnClick (btnGO);
			switch (btnGO.name)
			{
			case "BtnWujiang1":
				SelectWujiang(0);
				break;
			case "BtnWujiang2":
				SelectWujiang(1);
				break;
			case "BtnWujiang3":
				SelectWujiang(2);
				break;
			case "BtnWujiang4":
				SelectWujiang(3);
				break;
			case "BtnReturn":
				UiCtrl.Instance.QuitGameToNewUI(m_menuManager,"ScreenFengmian");
				break;
			case "BtnAddCoin":
				m_menuManager.SetScreen("ScreenShangdian");
				break;
            case "BtnJineng":
				m_menuManager.SetScreen("ScreenJinengjiemian","wujiangjiemian");
				break;
			case "BtnQianghua":
				// Stores the shown index on ConnectEclipseCtrl before opening the purchase dialog
				// tagged "maiqianghua".
				ConnectEclipseCtrl.Instance.indexOfQiangHua = _index;
				ConnectEclipseCtrl.Instance.Tanchukuang("2元购买1次武将强化，是否确认购买？", "maiqianghua");
				break;
			case "BtnJixu":
				UiCtrl.Instance.QuitGameToNewUI(m_menuManager,"ScreenMap");
				break;
			case "BtnJiesuo":
				JiesuoWujiang(_index, false);
				break;
			case "BtnToLeft":
				// Both arrows keep _index within 0–3 and hide the result pop-up after switching.
				if (_index > 0)
				{
					WujiangInfo(this._index - 1);
					HiddenQianghuaLable();
				}
				break;
		    case "BtnToRight":
				if (_index < 3)
				{
					WujiangInfo(this._index + 1);
					HiddenQianghuaLable();
				}
				break;
		    case "BtnQueding":
				m_menuManager.SetScreen("ScreenShangdian");
				UiCtrl.Instance.DestoryQuerenkuang();
                break;
		    case "BtnQuxiao":
				UiCtrl.Instance.DestoryQuerenkuang();
                break;
			}
		}
	}
	
}
