/*
 * Central UI helper that other scripts reach through the static Instance set in Start. It spawns
 * copies of prefabs (loading screen, prompt boxes, confirm dialogs, backgrounds and stripped-down
 * 3D enemy models) under given parents, copying each prefab's local transform so the clone sits
 * where the prefab was authored. The latest background and confirm dialog are remembered, so later
 * SetCoins, SetJiangbeis and the Destory calls act on them. The 3D camera's enabled state and
 * depth are switched around the 3D models and particle effects. Level flow goes through the
 * ScreenMap found at Start: EnterGameByGuanqia advances XuanZeGuanKa and the tab, and
 * GetRenwuwanchengInfo builds the trophy rows for that level.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.AddScripts
{
    public class UiCtrl : MonoBehaviour
    {
        public Camera m_Camrera2D;
        public Camera m_Camera3D;
        public GameObject LuoyeLiziGO;
        public GameObject LizixiaoguoGO;
        public GameObject TishikuangGO;
        public GameObject BaojiGO;
        public GameObject LoadingGO;
        public GameObject QuerenkuangGO;
        public GameObject AllBgGO;
        public GameObject FengmianBgGO;

        /// <summary>
        /// Latest clone made by ShowAllBg. SetCoins, SetJiangbeis, HiddenAddCoinBtn and
        /// DestoryAllBg all act on it, and a new ShowAllBg call replaces the reference without
        /// destroying the old clone.
        /// </summary>
        private GameObject _targetAllBgGO;
        /// <summary>
        /// Latest dialog made by ShowQuerenkuang, removed by DestoryQuerenkuang.
        /// </summary>
        private GameObject _targetQuerenkuangGO;
        /// <summary>
        /// 3D model clones made by Set3Dmoxing, oldest first; Destory3Dmoxing trims or empties it.
        /// </summary>
        private List<GameObject> _oldDibingGOList;

        public UIBgCtrl m_UIBgCtrl;

        private GameObject _tishikuangGONow;

        /// <summary>
        /// Each AddTishikuangGO call destroys the object held here before storing the new prompt
        /// box, so each call replaces the previous prompt.
        /// </summary>
        public GameObject TishikuangGONow { get { return _tishikuangGONow; } set { _tishikuangGONow = value; } }


        private ScreenMap m_screen;
        private MenuManager m_menuManager;

        public static UiCtrl Instance;
        
        /// <summary>
        /// Keyed by model name; Start adds the single PickupCarrier entry.
        /// </summary>
        public Dictionary<string, Vector3> _mapEnemyPosition = new Dictionary<string, Vector3>();
        public Dictionary<string, Vector3> _mapEnemyScale = new Dictionary<string, Vector3>();

        void Start()
        {
            // Instance is assigned only here, so scripts such as XingyunLibaoCtrl and
            // YouxizantingCtrl must not use it before this Start has run.
            Instance = this;
        
            // Looked up once; the level number, tab and map-screen calls below all go through
            // these two references.
            m_screen = FindObjectOfType(typeof(ScreenMap)) as ScreenMap;
            m_menuManager = FindObjectOfType(typeof(MenuManager)) as MenuManager;

            _oldDibingGOList = new List<GameObject>();

            _mapEnemyPosition.Add("PickupCarrier", new Vector3(0, -45, -200));
        }

        /// <summary>
        /// Spawns the loading screen under this object and hides the 2D camera until EventManager
        /// raises OnLoadingFinished. SetLoadingCamera is subscribed before the caller's handler,
        /// and multicast delegates run in subscription order, so the 2D camera is back on by the
        /// time that handler runs.
        /// </summary>
        public void AddLoading( EventManager.LoadingFinishedEventHandler loadingFinishedEvent )
        {
            var loading = Instantiate(LoadingGO) as GameObject;
            loading.transform.parent = transform;
            loading.transform.localPosition = LoadingGO.transform.localPosition;
            loading.transform.localRotation = LoadingGO.transform.localRotation;
            loading.transform.localScale = LoadingGO.transform.localScale;

            m_Camrera2D.gameObject.SetActive( false );

            EventManager.OnLoadingFinished += SetLoadingCamera;
            EventManager.OnLoadingFinished += loadingFinishedEvent;
        }

        private void SetLoadingCamera()
        {
            m_Camrera2D.gameObject.SetActive(true);
        }

        public void SetLuoyeLizi( bool isLuoye )
        {
            // Above level 5 the call does nothing, leaving the 3D camera and the Luoye particles
            // in whatever state they had.
            if (m_screen.XuanZeGuanKa > 5)
            {
                return;
            }

            // Depth 3 here, against 5 in Set3Dmoxing and ShowAllBg; a camera with a higher depth
            // draws later, on top of cameras with lower depth.
            m_Camera3D.depth = 3;
            m_Camera3D.enabled = isLuoye;
            LuoyeLiziGO.SetActive(isLuoye);
        }

        /// <summary>
        /// Replaces the prompt box from the last call, then spawns a new one under partents with
        /// the prefab's local transform and passes it the text.
        /// </summary>
        public void AddTishikuangGO( Transform partents, string message )
        {
            if (_tishikuangGONow != null)
            {
                Destroy(_tishikuangGONow);
            }
            var tishikuangGO = Instantiate(TishikuangGO) as GameObject;
            tishikuangGO.transform.parent = partents;
            tishikuangGO.transform.localPosition = TishikuangGO.transform.localPosition;
            tishikuangGO.transform.localRotation = TishikuangGO.transform.localRotation;
            tishikuangGO.transform.localScale = TishikuangGO.transform.localScale;
            tishikuangGO.GetComponent<TishikuangCtrl>().SetTishikuangMessage(message);
            _tishikuangGONow = tishikuangGO;
        }

        public void AddBaojiGO(Transform partents)
        {
            // Every call adds another clone named Baoji under partents; none of them is tracked or
            // removed here.
            var baojiGO = Instantiate(BaojiGO) as GameObject;
            baojiGO.transform.parent = partents;
            baojiGO.name = "Baoji";
            baojiGO.transform.localPosition = BaojiGO.transform.localPosition;
            baojiGO.transform.localRotation = BaojiGO.transform.localRotation;
            baojiGO.transform.localScale = BaojiGO.transform.localScale;
        }
    
        /// <summary>
        /// Recursively puts targetTran and every descendant on the named layer, so a camera that
        /// culls by that layer renders the whole hierarchy.
        /// </summary>
        private void ChangeLayers(Transform targetTran, string layerName)
        {
            targetTran.gameObject.layer = LayerMask.NameToLayer(layerName);
            if (targetTran.childCount > 0)
            {
                for (int i = 0; i < targetTran.childCount; i++)
                {
                    ChangeLayers(targetTran.GetChild(i), layerName);
                }
            }
        }

        /// <summary>
        /// Shows a prefab from Resources/Enemies as a display model. It clears old models as
        /// Destory3Dmoxing decides, strips the EnemyEntity, xuetiao and Collider components and the
        /// UI child, and removes at most one trail effect. It then moves the model to the NGUI
        /// layer, places it under partent3D and records it in _oldDibingGOList.
        /// </summary>
        public void Set3Dmoxing( bool isMap, Transform partent3D, string moxingName, Vector3 localPos, Vector3 localRot, Vector3 localSca )
        {
            Destory3Dmoxing(isMap);
            // For non-map models the 3D camera is turned back on at depth 5, right after
            // Destory3Dmoxing may have disabled it.
            if (!isMap)
            {
                m_Camera3D.depth = 5;
                m_Camera3D.enabled = true;
            }
            var teResource = Resources.Load<GameObject>("Enemies/" + moxingName);
            var teGO = Instantiate(teResource) as GameObject;
            var ee = teGO.GetComponent<EnemyEntity>();
            if (ee != null)
            {
                Destroy(ee);
            }
            var xueTiaoCom = teGO.GetComponent<xuetiao>();
            if (xueTiaoCom != null)
            {
                Destroy(xueTiaoCom);
            }
            // Found here, but destroyed only after the DestoryFeng checks.
            var teGOui = teGO.transform.FindChild("UI");
            var te = teGO.GetComponent<Collider>();
            if (te != null)
            {
                Destroy(te);
            }

            // Shared flag: only the first matching model name has its trail removed, and the later
            // DestoryFeng calls return at once.
            var isDestroy = false;
            DestoryFeng(ref isDestroy, teGO, "MDL_LegionaryBlack");
            DestoryFeng(ref isDestroy, teGO, "MDL_ZhangLiao");
            DestoryFeng(ref isDestroy, teGO, "MDL_XuChu");
            DestoryFeng(ref isDestroy, teGO, "MDL_TuFeiTouZi");
            DestoryFeng(ref isDestroy, teGO, "MDL_HuangJinShuangDaoBing");
            DestoryFeng(ref isDestroy, teGO, "MDL_DianWei");

            if (teGOui != null)
            {
                Destroy(teGOui.gameObject);
            }

            // The layer change happens before reparenting and covers the whole model hierarchy.
            ChangeLayers(teGO.transform, "NGUI");
            //改坐标
            teGO.transform.parent = partent3D;
            teGO.transform.localPosition = localPos;
            teGO.transform.localRotation = Quaternion.Euler(localRot);
            teGO.transform.localScale = localSca;
            _oldDibingGOList.Add(teGO);
        }

        /// <summary>
        /// Looks for strName, then a Legionary_Black child under it, then trail_effect under that.
        /// isDes becomes true as soon as Legionary_Black is found, even when it has no
        /// trail_effect.
        /// </summary>
        private void DestoryFeng(ref bool isDes, GameObject teGO, string strName)
        {
            if (isDes)
            {
                return;
            }
            var ttf = teGO.transform.FindChild(strName);
            if (ttf != null)
            {
                var tt = ttf.transform.FindChild("Legionary_Black");
                if (tt != null)
                {
                    var ttr = tt.transform.FindChild("trail_effect");
                    if (ttr != null)
                    {
                        Destroy(ttr.gameObject);
                    }
                    isDes = true;
                }
            }
        } 

        public void Destory3Dmoxing(bool isMap)
        {
            if (isMap)
            {
                // Map mode keeps the list bounded. Only when it holds more than 5 models are the 5
                // oldest destroyed: for example, 6 entries leave 1, and Set3Dmoxing then adds the
                // new one for a total of 2. With 5 or fewer, nothing is removed.
                if (_oldDibingGOList.Count > 5)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        Destroy(_oldDibingGOList[0]);
                        _oldDibingGOList.RemoveAt(0);
                    }
                }
            }
            else
            {
                // Non-map mode destroys every stored model and turns the 3D camera off; with an
                // empty list the camera is left as it was.
                if (_oldDibingGOList.Count > 0)
                {
                    m_Camera3D.enabled = false;
                    foreach (var oldDibingGO in _oldDibingGOList)
                    {
                        Destroy(oldDibingGO);
                    }
                    _oldDibingGOList.Clear();
                }
            }
        }

        /// <summary>
        /// Negative totals are shown as 0. If no background is shown, or it has no UIBgCtrl, the
        /// value is dropped.
        /// </summary>
        public void SetCoins( int coin )
        {
            if (coin < 0)
            {
                coin = 0;
            }
            if (_targetAllBgGO != null)
            {
                var uiBgCtrl = _targetAllBgGO.GetComponent<UIBgCtrl>();
                if (uiBgCtrl != null)
                {
                    uiBgCtrl.SetCoins(coin);
                }
            }
        }

        /// <summary>
        /// Requires that ShowAllBg has already run and that its clone carries a UIBgCtrl.
        /// </summary>
        public void HiddenAddCoinBtn()
        {
            _targetAllBgGO.GetComponent<UIBgCtrl>().HiddenAddCoinBtn();
        }

        public void SetJiangbeis(int jiangbei)
        {
            if (jiangbei < 0)
            {
                jiangbei = 0;
            }
            if (_targetAllBgGO != null)
            {
                var uiBgCtrl = _targetAllBgGO.GetComponent<UIBgCtrl>();
                if (uiBgCtrl != null)
                {
                    uiBgCtrl.SetJiangBeis(jiangbei);
                }
	        }
        }

        /// <summary>
        /// Clones FengmianBgGO when isFengmian is true, otherwise AllBgGO, under parents. Only the
        /// AllBgGO clone gets parents as its message target and becomes m_UIBgCtrl. The Fengmian
        /// clone instead brings up the 3D camera at depth 5 and the Lizixiaoguo effect, which
        /// DestoryAllBg turns off again.
        /// </summary>
        public void ShowAllBg(bool isFengmian, Transform parents)
        {
            var targetAllBgGO = isFengmian ? FengmianBgGO : AllBgGO;
            var allBgGO = Instantiate(targetAllBgGO) as GameObject;
            allBgGO.transform.parent = parents;
            allBgGO.transform.localPosition = targetAllBgGO.transform.localPosition;
            allBgGO.transform.localRotation = targetAllBgGO.transform.localRotation;
            allBgGO.transform.localScale = targetAllBgGO.transform.localScale;
            if (!isFengmian)
            {
                allBgGO.GetComponent<UIBgCtrl>().SetSendMessageGO(parents.gameObject);
                m_UIBgCtrl = allBgGO.GetComponent<UIBgCtrl>();
            }
            else
            {
                m_Camera3D.depth = 5;
                m_Camera3D.enabled = true;
                LizixiaoguoGO.SetActive(true);
            }
            _targetAllBgGO = allBgGO;
        }

        /// <summary>
        /// Acts only when a background was shown. It switches off Lizixiaoguo and the 3D camera
        /// whichever kind of background it was, then destroys the clone.
        /// </summary>
        public void DestoryAllBg()
        {
            if (_targetAllBgGO != null)
            {
                if (LizixiaoguoGO != null)
                {
                    LizixiaoguoGO.SetActive(false);
                    m_Camera3D.enabled = false;
                }
                Destroy(_targetAllBgGO);
            }
        }

        /// <summary>
        /// All text arguments are optional and are passed through to QuerenkuangCtrl. Button
        /// messages go to parents, and the clone is kept for DestoryQuerenkuang.
        /// </summary>
        public void ShowQuerenkuang(Transform parents, string title = null, string message = null, string btn1 = null, string btn2 = null, string btn1Name = null)
        {
            var querenkuangGO = Instantiate(QuerenkuangGO) as GameObject;
            querenkuangGO.transform.parent = parents;
            querenkuangGO.transform.localPosition = QuerenkuangGO.transform.localPosition;
            querenkuangGO.transform.localRotation = QuerenkuangGO.transform.localRotation;
            querenkuangGO.transform.localScale = QuerenkuangGO.transform.localScale;
            querenkuangGO.GetComponent<QuerenkuangCtrl>().SetSendMessageGO(parents.gameObject);
            querenkuangGO.GetComponent<QuerenkuangCtrl>().ShowQuerenkuang(title, message, btn1, btn2, btn1Name);
            _targetQuerenkuangGO = querenkuangGO;
        }

        public void DestoryQuerenkuang()
        {
            if (_targetQuerenkuangGO != null)
            {
                Destroy(_targetQuerenkuangGO);
            }
        }

        /// <summary>
        /// Leaves battle for the screen named newUI. The camera rig is found as the parent of the
        /// Main Camera object. If that parent has a TweenPosition, the tween is reset and stopped,
        /// the battle is aborted unless isGameOver is set, and the time scale goes back to 1.
        /// Without the tween, only the screen change happens.
        /// </summary>
        public void QuitGameToNewUI( MenuManager menuManager, string newUI, bool isGameOver = false)
        {
            var battleManager = FindObjectOfType(typeof(BattleManager)) as BattleManager;
            var mainCamera = GameObject.Find("Main Camera");
            TweenPosition tweenP = null;
            if (mainCamera != null)
            {
                var mainCamParent = mainCamera.transform.parent;
                if (mainCamParent != null)
                {
                    tweenP = mainCamParent.GetComponent<TweenPosition>();
                }
            }

            if (tweenP != null)
            {
                tweenP.Reset();
                tweenP.enabled = false;

                if (!isGameOver)
                {
                    battleManager.AbortBattle();
                }

                Time.timeScale = 1.0f;
            }

            menuManager.SetScreen(newUI, string.Empty, true);
        }

        /// <summary>
        /// isNext false replays the current level: it clears the tallied gold, goes back to
        /// ScreenShiqi and enters the scene for XuanZeGuanKa. isNext true returns to ScreenMap and
        /// moves to the next level, changing tab at a tab's last level.
        /// </summary>
        public void EnterGameByGuanqia(bool isNext)
        {
            PlayerData.m_TongJiGold = 0;
            if (!isNext)
            {
                QuitGameToNewUI(m_menuManager, "ScreenShiqi", true);
                GameManager.instance.EnterGameScene(m_screen.XuanZeGuanKa);
                return;
            }
            
            // xiaoye is the last level of the current tab: tab 0 gives 5, tab 2 gives 10.
            var xiaoye = m_screen.m_SelectTab == 0 ? 5 : m_screen.m_SelectTab*5;

            // At or past that level the tab moves on. Below level 30, tab 0 or 1 jumps to 2, and
            // tab n (n at least 2) moves to n + 1. From level 30 on, dijige - 1 equals the current
            // tab, so the tab stays. Example: tab 2 at level 10 gives 10 >= 10, dijige 4, tab 3,
            // and the level then becomes 11.
            if (m_screen.XuanZeGuanKa >= xiaoye)
            {
                int dijige;
                if (m_screen.XuanZeGuanKa < 30)
                {
                    dijige = m_screen.m_SelectTab == 0 ? 3 : m_screen.m_SelectTab + 2;
                }
                else
                {
                    dijige = m_screen.m_SelectTab + 1;
                }

                m_screen.m_SelectTab = dijige - 1;
                m_screen.RefreshTab();
            }
            m_menuManager.SetScreen("ScreenMap", null, false);
            // The level number stops at 30, so at 30 the call shows the map again without
            // advancing.
            if (m_screen.XuanZeGuanKa < 30)
            {
                m_screen.XuanZeGuanKa++;
            }
            Debug.Log("关卡："+ m_screen.XuanZeGuanKa);
        }

    
        public int GetNowGuanqia()
        {
            return m_screen.XuanZeGuanKa;
        }

        /// <summary>
        /// Builds up to three rows of [description, achieved flag, reward] for the current level.
        /// The data comes from GlobalMethod's trophy conditions and from
        /// PlayerData.m_JiangBeiHuoDeDic, whose keys are the level number plus a suffix, such as
        /// 12_Combo. Rows fill from slot 0 in the order no-damage, combo, complete, BiSha, and only
        /// for non-zero conditions. Unused slots stay null, and YouxizantingCtrl.SetValue skips
        /// them.
        /// </summary>
        public object[][] GetRenwuwanchengInfo()
        {
            object[][] returnArr = new object[3][];
            var gkInfo = GlobalMethod.Instance.GetJiangBei(m_screen.XuanZeGuanKa);
            int index = 0;
            if (gkInfo.m_WuShangTiaoJian != 0)
            {
                returnArr[index] = new object[3];
                returnArr[index][0] = "全程无伤  未受到任何一次伤害";
                returnArr[index][1] = PlayerData.m_JiangBeiHuoDeDic[m_screen.XuanZeGuanKa + "_WuShang"];
                returnArr[index][2] = gkInfo.m_WuShangJiangLi;
                index++;
            }
            if (gkInfo.m_ComboTiaoJian != 0)
            {
                returnArr[index] = new object[3];
                returnArr[index][0] = "战场之神  达成" + gkInfo.m_ComboTiaoJian + "次连击";
                returnArr[index][1] = PlayerData.m_JiangBeiHuoDeDic[m_screen.XuanZeGuanKa + "_Combo"];
                returnArr[index][2] = gkInfo.m_ComboJiangLi;
                index++;
            }
            if (gkInfo.m_CompeleteTiaoJian != 0)
            {
                returnArr[index] = new object[3];
                returnArr[index][0] = "有始有终  成功完成关卡";
                returnArr[index][1] = PlayerData.m_JiangBeiHuoDeDic[m_screen.XuanZeGuanKa + "_Compelete"];
                returnArr[index][2] = gkInfo.m_CompeleteJiangLi;
                index++;
            }
            // The BiSha row is added only while a slot remains. For example, with only the
            // no-damage and combo conditions set, those fill rows 0 and 1 and BiSha takes row 2.
            if (gkInfo.m_BiShaTiaoJian != 0 && index<3)
            {
                returnArr[index] = new object[3];
                returnArr[index][0] = "不可一世  使用" + gkInfo.m_BiShaTiaoJian + "次必杀技";
                returnArr[index][1] = PlayerData.m_JiangBeiHuoDeDic[m_screen.XuanZeGuanKa + "_BiSha"];
                returnArr[index][2] = gkInfo.m_BiShaJiangLi;
            }
            return returnArr;
        }
    }
}
