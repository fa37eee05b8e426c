/*
 * Connects the game's real-money purchases and dialogs to the Android activity. BuyThings sends an
 * "icon,num,rmb" string to the activity. The result comes back through BuyThingCallBack or
 * BuyThingFail in the same comma-separated form. On success, some rewards are applied at once and
 * others are queued in DeleVoid or OnGoumaijineng. BuyOver then starts a frame counter, and Update
 * uses it to hide the success panel, resume the game and run the queued action. Dialog answers
 * return through AndroidTanchukuangCallBack (confirm keys) and AndroidDuihuakuangCallBack
 * (redemption input or cancel).
 */
using System;

using UnityEngine;

namespace Assets.Scripts.AddScripts

{

	public class ConnectEclipseCtrl : MonoBehaviour

	{

		/// <summary>
		/// Current Unity player activity, the target of every Call here; it is null until Start
		/// runs.
		/// </summary>
		private AndroidJavaObject activity;

		private ScreenGame m_ScreenGame;


		public Transform GoumaichenggongTran;

		public Transform FengmianTran;

		/// <summary>
		/// Actions queued by successful purchases (icons 6, 7, 8, 10). ZhixingGoumai runs them once
		/// and then clears them, and several successes before that run merge into one multicast
		/// call.
		/// </summary>
		public DelegateVoid DeleVoid;

		

		/// <summary>
		/// Subscribed on icon 9. ZhixingGoumai raises it with false and clears it, but only when
		/// DeleVoid is empty.
		/// </summary>
		public static event EventManager.ShowChongNengEventHandler OnGoumaijineng;

		public delegate void DelegateVoid();

		

		/// <summary>
		/// Only ever appended to, with markers for cancel and confirm paths.
		/// </summary>
		private string _info = "空" ;

		private int _countTime;

		/// <summary>
		/// Set by BuyOver and cleared by Update once the frame count passes 75.
		/// </summary>
		private bool _isStartBuy = false;

		private float _scales = 0;

		/// <summary>
		/// Whether the success panel is shown. BuyThingCallBack sets it, and icons 2 and 4 clear it
		/// again.
		/// </summary>
		private bool _isTishi= false;

		public static ConnectEclipseCtrl Instance;

		/// <summary>
		/// Passed as the num argument when the "maiqianghua" confirm key arrives.
		/// </summary>
		public int indexOfQiangHua = 0;

		

		void Start (){

			Instance = this;

			m_ScreenGame = FindObjectOfType (typeof(ScreenGame)) as ScreenGame;

			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

			activity = jc.GetStatic<AndroidJavaObject>("currentActivity");

		}



		/// <summary>
		/// When isPause is true, the game is paused before the request leaves and resumed by
		/// BuyThingFail or by Update after success. Example: icon 7, num 1, rmb 4 is sent as
		/// "7,1,4".
		/// </summary>
		public void BuyThings(int icon,int num,int rmb,bool isPause){

			if(isPause){

				m_ScreenGame.BuyPause();

			}

			string tempConnection = icon.ToString()+","+num.ToString()+","+rmb.ToString();

			activity.Call("BuyThings",tempConnection);

		}



		void BuyOver(){

			_scales = 0;

			_countTime = 0;

			_isStartBuy = true;

			

			if(_isTishi){

				GoumaichenggongTran.gameObject.SetActive(true);

			}

		}

		

		public void BuyThingCallBack(string info){

			

			// Expects at least three integer fields; int.Parse throws on malformed text, and fewer
			// fields throw when indexed.
			string[] message = info.Split(',');

			

			int icon = int.Parse(message[0]);

			int num = int.Parse(message[1]);

			int rmb = int.Parse(message[2]);

			// Reset to true before the switch so that only icons 2 and 4 suppress the panel.
			_isTishi = true;

			switch(icon){

			case 0:

				ScreenShangchengCtrl.Instance.BuyJiangbei(num);

				GlobalMethod.Instance.CallAndroid("RealMoneyBuy", "5奖杯,游戏货币,"+rmb);

				GlobalMethod.Instance.CallAndroid("GetCurrency", "人民币兑换,奖杯,"+"5,"+PlayerData.m_JiangBeiShu);

				break;

			case 1:

				ScreenShangchengCtrl.Instance.BuyGold(num);

				GlobalMethod.Instance.CallAndroid("RealMoneyBuy", num+"两黄金,游戏货币,"+rmb);				

				GlobalMethod.Instance.CallAndroid("GetCurrency", "人民币兑换,奖杯,"+num+","+PlayerData.m_currencyGold);

				break;

			case 2:

				ScreenWujiangjiemianCtrl.Instance.JiesuoWujiang(num,true);                

				PlayerData.m_SelectWuJiangNum = 3;

				GlobalMethod.Instance.CallAndroid("RealMoneyBuy", "赵云,游戏物品,"+rmb);

				if(XingyunLibaoCtrl.Instance.IsGameStart){

					MenuManager.instance.SetScreen("ScreenFengmian", string.Empty, true);

				}

				_isTishi = false;

				break;

			case 3:

				XingyunLibaoCtrl.Instance.Lingqu();

				GlobalMethod.Instance.CallAndroid("RealMoneyBuy", "超值礼包,游戏物品,"+rmb);

				break;

			case 4:

				ScreenWujiangjiemianCtrl.Instance.QianghuaShuxing(num);

				GlobalMethod.Instance.CallAndroid("RealMoneyBuy", "武将强化,游戏物品,"+rmb);

				_isTishi = false;

				break;

			case 6:

				// Deferred: this runs only after the success display finishes in Update.
				DeleVoid+=new DelegateVoid(ScreenGameCtrl.Instance.AddFullMana);

				GlobalMethod.Instance.CallAndroid("RealMoneyBuy", "补满魔法,游戏物品,"+rmb);

				break;

			case 7:

				DeleVoid+=new DelegateVoid(m_ScreenGame.ReviveGame);

				GlobalMethod.Instance.CallAndroid("RealMoneyBuy", "复活,游戏物品,"+rmb);

				break;

			case 8:

				DeleVoid+=new DelegateVoid(m_ScreenGame.BuyTime);

				GlobalMethod.Instance.CallAndroid("RealMoneyBuy", "特殊关延时,游戏物品,"+rmb);

				break;

			case 9:

				OnGoumaijineng+=new EventManager.ShowChongNengEventHandler(EventManager.RaiseOnChongNeng);

				GlobalMethod.Instance.CallAndroid("RealMoneyBuy", "必杀技,游戏物品,"+rmb);

				break;

			case 10:

				// The bonus count rises at once, while QuxiaoBuyTime waits for the queued run.
				m_ScreenGame.M_Shuangbeijiangli++;

				DeleVoid+=new DelegateVoid(m_ScreenGame.QuxiaoBuyTime);

				GlobalMethod.Instance.CallAndroid("RealMoneyBuy", "关卡金币翻倍,游戏物品,"+rmb);

				break;

			case 11:

				GlobalMethod.Instance.m_GoldModeLiBaoShu ++;

				GlobalMethod.Instance.CallAndroid("RealMoneyBuy", "组合特惠,游戏物品,"+rmb);

				break;

			default:

				break;

			}

			// Reached for every icon, including unhandled ones, so the counter always starts.
			BuyOver();

		}

		

		public void BuyThingFail(string info){

			string[] message = info.Split(',');

			int icon = int.Parse(message[0]);

			// The game resumes on every failure; icons 7, 8 and 10 then offer another dialog.
			m_ScreenGame.BuyResume();

			if(icon == 7){

				ShowShibaitanchu();

			}else if(icon == 8){

				ShowTeshujieshu();

			}else if(icon == 10){

				ShowTeshuQuxiao();

			}else if(icon == 2){

				if(XingyunLibaoCtrl.Instance.IsGameStart){

					MenuManager.instance.SetScreen("ScreenFengmian", string.Empty, true);

				}

			}

		}

		

		/// <summary>
		/// Hides the panel early, but Update still runs the queued action when the count expires.
		/// </summary>
		public void HiddenBuyTishi(){

			if(GoumaichenggongTran.gameObject.activeSelf){

				GoumaichenggongTran.gameObject.SetActive(false);

			}

		}

		

		private void ZhixingGoumai(){

			// DeleVoid wins. If both are set, the event waits for a later call.
			if(DeleVoid!=null){

				DeleVoid();

				DeleVoid = null;

			}else if(OnGoumaijineng != null){

				OnGoumaijineng(false);

				OnGoumaijineng = null;

			}

		}

		

		void Update () {

			if(_isStartBuy){

				_countTime++;

				// Counts frames, not seconds, so the delay depends on frame rate; at 30 fps it is
				// about 2.5 seconds.
				if(_countTime>75){

					GoumaichenggongTran.gameObject.SetActive(false);

					m_ScreenGame.BuyResume();

					ZhixingGoumai();

					_countTime = 0;

					_isStartBuy = false;

				}

				else{

					if(_isTishi){

						// Grows 0.1 per frame and stops after about 15 frames, near 1.5.
						if(_scales<1.5f){

							_scales+=0.1f;

							GoumaichenggongTran.localScale = new Vector3(_scales,_scales,_scales);

						}

					}

				}

				

			}

		}

		

		public void BuyZhaoyun(){

			Tanchukuang("10元购买赵云，是否确认购买？","buyzhaoyun");

		}

		

		private void ShowTeshuQuxiao(){

			string str;

			str = "2元购买黄金数翻倍效果，是否确认购买？";

			Tanchukuang(str,"teshuquxiao");

		}

		

		public void ShowTeshujieshu(){

			string str;

			str = "2元购买延长时间（30秒），是否确认购买？";

			Tanchukuang(str,"teshuzhangtanchu");

		}

		

		public void ShowShibaitanchu(){

			string str;

			str = "真可惜就差那么点了，此时放弃会丢失所有奖励哦，4元购买1次复活，复活时免费生效1次必杀，是否确认购买？";

			Tanchukuang(str,"shibaitanchu");

		}

		

		public void Duihuankuang(){

			activity.Call ("Duihuakuang","奖品兑换","请输入您获得的 新三国战记猛将传 游戏兑换码，兑换奖品","兑换","duihuantanchu");

		}

		

		/// <summary>
		/// The info key is sent back later; the same keys appear in AndroidTanchukuangCallBack and
		/// Quxiao.
		/// </summary>
		public void Tanchukuang(string message,string info)

		{

			Debug.Log(message);

			activity.Call ("Tanchukuang",message,info);

		}

		

		/// <summary>
		/// Cancel paths chain: cancelling "teshuzhangtanchu" offers "teshuquxiao", and cancelling
		/// that resets the bonus and calls QuxiaoBuyTime.
		/// </summary>
		private void Quxiao(string info){

			if(info == "maimofa"){

				Time.timeScale = 1f;

			}else if(info == "maibisha"){

				Time.timeScale = 1f;

			}else if(info == "teshuzhangtanchu"){

				ShowTeshuQuxiao();

			}else if(info == "teshuquxiao"){

				m_ScreenGame.M_Shuangbeijiangli = 0;

				m_ScreenGame.QuxiaoBuyTime();

			}else if(info == "shibaitanchu"){

				m_ScreenGame.ShowShibai();

			}else if(info == "buyzhaoyun"){

				MenuManager.instance.SetScreen("ScreenFengmian", string.Empty, true);

			}

			_info+="\n取消";

		}

		

		private void DuihuanFunction(string info){

			// A single fixed code is accepted. The PlayerPrefs entry limits it to one use per
			// saved-preferences store, and it grants 10000 gold and 2 DaZhaoGeShu.
			if(info.Equals("GLYX20150631")){

				if(!PlayerPrefs.GetString("DH_GLYX20150631").Equals("GLYX20150631")){

					PlayerPrefs.SetString("DH_GLYX20150631","GLYX20150631");

					PlayerData.m_currencyGold+=10000;

					PlayerData.m_DaZhaoGeShu+=2;

					GlobalMethod.Instance.CallAndroid("GetCurrency", "兑换码输入获得,黄金,10000,"+PlayerData.m_currencyGold);

					GlobalMethod.Instance.CallAndroid("GetItem", "必杀技,2");

					UiCtrl.Instance.AddTishikuangGO(FengmianTran,"兑换成功！\n已获得一万金币。\n已获得必杀技*2。");

				}else{

					UiCtrl.Instance.AddTishikuangGO(FengmianTran,"兑换码已使用！");

				}

			}

			else{

				UiCtrl.Instance.AddTishikuangGO(FengmianTran,"兑换码错误，\n请重新输入。");

			}

		}

		

		private void AndroidTanchukuangCallBack(string info){

			// Maps each confirm key to BuyThings arguments. For example, "shibaitanchu" becomes
			// icon 7, num 1, rmb 4 with a pause. The keys "maizhaoyun" and "buyzhaoyun" do the
			// same thing.
			switch(info){

			case "maizhaoyun":

				Instance.BuyThings(2,3,10,false);

				break;

			case "maiqianghua":

				Instance.BuyThings(4,indexOfQiangHua,2,false);

				break;

			case "maimofa":

				Instance.BuyThings(6,1,2,true);

				break;

			case "maibisha":

				Instance.BuyThings(9,1,2,true);

				break;

			case "shibaitanchu":

				BuyThings(7,1,4,true);

				_info+="\n失败";

				break;

			case "shiqilantanchu":

				BuyThings(3,1,1,false);

				_info+="\n士气";

				break;

			case "teshuzhangtanchu":

				BuyThings(8,1,2,true);

				_info+="\n特殊";

				break;

			case "teshuquxiao":

				BuyThings(10,1,2,true);

				_info+="\n特殊取消";

				break;

			case "buyzhaoyun":

				Instance.BuyThings(2,3,10,false);

				break;

			case "tuichutanchu":

				// Saves preferences first so that nothing is lost on quit.
				PlayerPrefs.Save();

				Application.Quit ();

				break;

			default:

				break;

			}

		}

		

		private void AndroidDuihuakuangCallBack(string info){

			// Expects "key,value"; a message without a comma throws when message[1] is read, and
			// text after a second comma is dropped.
			string[] message = info.Split(',');

			switch(message[0]){

			case "duihuantanchu":

				DuihuanFunction(message[1]);

				break;

			case "quxiao":

				Quxiao(message[1]);

				break;

			default:

				break;

			}

		}

	}

}
