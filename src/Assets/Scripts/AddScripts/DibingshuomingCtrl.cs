/*
 * Shows an info panel about the current level's new enemy. ShowDibingshuoming reads the level data
 * to get the enemy key, then uses that one key three ways: to fetch the enemy's details, to name
 * the 3D model, and to look up its placement in a local table. SetDibingshuoming fills the labels,
 * builds the model under Partent3D and shows the panel. GameResume destroys the model and hides
 * the panel. Awake fills the table and hides the panel before any of these calls.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Assets.Scripts.AddScripts

{

	public class DibingshuomingCtrl : MonoBehaviour
	{

		public Transform Partent3D;

		
		public GameObject PhotoGO;		

		public UILabel BingzhongLabel;

		public UILabel BingzhongLabel2;

		public UILabel GongjiLabel;

		public UILabel SuduLabel;

		public UILabel FangyuLabel;





		/// <summary>
		/// Placement per enemy key, filled once in Awake.
		/// </summary>
		private Dictionary<string, BingzhongV3> _localBingzhingV3 ;

		public GameObject DibingMiaoshuGO;
		
		public static DibingshuomingCtrl Instance;



		void Awake(){

			Instance = this;

			// Created and filled here so that lookups work before any show call.
			_localBingzhingV3 = new Dictionary<string, BingzhongV3> ();

			InitBingzhongV3 ();

			DibingMiaoshuGO.SetActive (false);

		}

		

		public void ShowDibingshuoming(){

			// The level's m_NewEnemy key is used for the details lookup, the table lookup and the
			// model name.
			GuanKaShuoMing gks = GlobalMethod.Instance.GetJiangBei (UiCtrl.Instance.GetNowGuanqia ());

			Debug.Log ("名字:" + gks.m_NewEnemy);

			BingZhongShuoMing bgsm = GlobalMethod.Instance.GetBingZhongDetail (gks.m_NewEnemy);
			Vector3 localPos = new Vector3 ();
			Vector3 localRot = new Vector3 ();
			Vector3 localSca = new Vector3 ();

			// A missing key leaves all three vectors zero, which includes a scale of zero. For
			// example, "Jetpack" gives position (-13,-5,0), rotation (0,330,0) and scale 5.
			if (_localBingzhingV3.ContainsKey (gks.m_NewEnemy)) {
				BingzhongV3 bzv3 = _localBingzhingV3 [gks.m_NewEnemy];
				localPos = bzv3.PosV3;
				localRot = bzv3.RotV3;
				localSca = bzv3.SclV3;
			}





			SetDibingshuoming (bgsm.m_Name, bgsm.m_Detail, "攻击："+bgsm.m_Attack, "速度："+bgsm.m_Speed, "防御："+bgsm.m_Defence,gks.m_NewEnemy,localPos,localRot,localSca);

		}



		public void SetDibingshuoming(string bingzhong1,string bingzhong2,string gongji,string sudu,string fangyu,string moxingName,Vector3 localPos, Vector3 localRot, Vector3 localSca){

			BingzhongLabel.text = bingzhong1;

			BingzhongLabel2.text = bingzhong2;

			GongjiLabel.text = gongji;

			SuduLabel.text = sudu;

			FangyuLabel.text = fangyu;



			// The false flag matches the Destory3Dmoxing(false) call in GameResume.
			UiCtrl.Instance.Set3Dmoxing(false, Partent3D, moxingName, localPos, localRot, localSca);	

			DibingMiaoshuGO.SetActive(true);
		}



		public void GameResume(){

			UiCtrl.Instance.Destory3Dmoxing (false);

			DibingMiaoshuGO.SetActive(false);

		}

		/// <summary>
		/// Position, rotation vector and scale that are handed to Set3Dmoxing for one enemy model.
		/// </summary>
		private struct BingzhongV3
		{ 
			public Vector3 PosV3;
			public Vector3 RotV3;
			public Vector3 SclV3;

			public BingzhongV3(Vector3 pos, Vector3 rot, Vector3 scl)
			{ 
				PosV3 = pos;
				RotV3 = rot;
				SclV3 = scl;
			}
		}

		/// <summary>
		/// Dictionary.Add throws on a duplicate key, so this must run only once. Every entry shares
		/// rotation (0,330,0); most use position (-13,-6,0), and scales range from 4 to 8.
		/// </summary>
		private void InitBingzhongV3()
		{
			_localBingzhingV3.Add ("LegionarySilver", new BingzhongV3 (new Vector3 (-13, -6, 0), new Vector3 (0, 330, 0), new Vector3 (8, 8, 8)));
			_localBingzhingV3.Add ("LegionaryGoldB", new BingzhongV3 (new Vector3 (-13, -5.5f, 0), new Vector3 (0, 330, 0), new Vector3 (7, 7, 7)));
			_localBingzhingV3.Add ("BombCarrier", new BingzhongV3 (new Vector3 (-12, -7f, 0), new Vector3 (0, 330, 0), new Vector3 (6, 6, 6)));
			_localBingzhingV3.Add ("Jetpack", new BingzhongV3 (new Vector3 (-13, -5, 0), new Vector3 (0, 330, 0), new Vector3 (5, 5, 5)));
			_localBingzhingV3.Add ("CaoRen", new BingzhongV3 (new Vector3 (-13, -5, 0), new Vector3 (0, 330, 0), new Vector3 (6, 6, 6)));
			_localBingzhingV3.Add ("Equites", new BingzhongV3 (new Vector3 (-13, -6, 0), new Vector3 (0, 330, 0), new Vector3 (5.5f, 5.5f, 5.5f)));
			_localBingzhingV3.Add ("Centurion", new BingzhongV3 (new Vector3 (-13, -6, 0), new Vector3 (0, 330, 0), new Vector3 (4, 4, 4)));
			_localBingzhingV3.Add ("TuFeiTouZi", new BingzhongV3 (new Vector3 (-13, -6, 0), new Vector3 (0, 330, 0), new Vector3 (5, 5, 5)));
			_localBingzhingV3.Add ("Catapult", new BingzhongV3 (new Vector3 (-13, -6, 0), new Vector3 (0, 330, 0), new Vector3 (5, 5, 5)));
			_localBingzhingV3.Add ("DianWei", new BingzhongV3 (new Vector3 (-13, -6, 0), new Vector3 (0, 330, 0), new Vector3 (5, 5, 5)));
			_localBingzhingV3.Add ("HuangJinBing", new BingzhongV3 (new Vector3 (-13, -6, 0), new Vector3 (0, 330, 0), new Vector3 (7, 7, 7)));
			_localBingzhingV3.Add ("Shielder", new BingzhongV3 (new Vector3 (-13, -6, 0), new Vector3 (0, 330, 0), new Vector3 (5, 5, 5)));
			_localBingzhingV3.Add ("ZhangLiang", new BingzhongV3 (new Vector3 (-13, -6, 0), new Vector3 (0, 330, 0), new Vector3 (7, 7, 7)));
			_localBingzhingV3.Add ("HuangJinShuangDaoBing", new BingzhongV3 (new Vector3 (-13, -6, 0), new Vector3 (0, 330, 0), new Vector3 (5.5f, 5.5f, 5.5f)));
			_localBingzhingV3.Add ("HuangJinYaoDao", new BingzhongV3 (new Vector3 (-13, -6, 0), new Vector3 (0, 330, 0), new Vector3 (7, 7, 7)));
			_localBingzhingV3.Add ("CenturionGold", new BingzhongV3 (new Vector3 (-13, -6, 0), new Vector3 (0, 330, 0), new Vector3 (4, 4, 4)));
			_localBingzhingV3.Add ("ZhangJiao", new BingzhongV3 (new Vector3 (-13, -6, 0), new Vector3 (0, 330, 0), new Vector3 (6, 6, 6)));
			_localBingzhingV3.Add ("PuTongShiBing", new BingzhongV3 (new Vector3 (-13, -6, 0), new Vector3 (0, 330, 0), new Vector3 (8, 8, 8)));
			_localBingzhingV3.Add ("FuBing", new BingzhongV3 (new Vector3 (-13, -6, 0), new Vector3 (0, 330, 0), new Vector3 (7, 7, 7)));
			_localBingzhingV3.Add ("ZhangLiao", new BingzhongV3 (new Vector3 (-13, -6, 0), new Vector3 (0, 330, 0), new Vector3 (5, 5, 5)));
			_localBingzhingV3.Add ("CatapultGold", new BingzhongV3 (new Vector3 (-13, -6, 0), new Vector3 (0, 330, 0), new Vector3 (5, 5, 5)));
			_localBingzhingV3.Add ("CaoCao", new BingzhongV3 (new Vector3 (-13, -6, 0), new Vector3 (0, 330, 0), new Vector3 (7, 7, 7)));
			_localBingzhingV3.Add ("LegionaryBlack", new BingzhongV3 (new Vector3 (-13, -6, 0), new Vector3 (0, 330, 0), new Vector3 (5.5f, 5.5f, 5.5f)));
		}
	}

}
