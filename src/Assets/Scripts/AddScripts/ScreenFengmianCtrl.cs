/*
 * Drives the main menu screen. It routes button clicks by GameObject name to other screens or
 * dialogs. It pops the function buttons out one at a time with a timer-driven scale animation and
 * shrinks them back in reverse order. It also manages a starter-gift panel that hides the cover
 * while it is shown. OnEnable and OnDisable start and stop the backgrounds, menu music and
 * flashing effects, but both skip the first enable/disable cycle, so every stop follows a matching
 * start. The expand and collapse animations share _targetIndex, _targetScale and
 * _targetGongnengbtnGO, and _isShowGongnengbtn decides which animation the function button runs
 * next.
 */
using UnityEngine;



namespace Assets.Scripts.AddScripts
{
    public class ScreenFengmianCtrl : MenuScreen
    {
        public GameObject XinshoulibaoGO;
        private GameObject m_xinshoulibao;
        public GameObject Fengmian;
        public UISprite ShanshuoUi;
        /// <summary>
        /// Sibling named Backgroundzhekou of the flashing sprite; it gets the shaking effect
        /// alongside the flash.
        /// </summary>
        private Transform _zhekouTran;
        /// <summary>
        /// Expanded in array order and collapsed in reverse; both animations walk indices 0 to 3,
        /// so the array needs at least four entries.
        /// </summary>
        public GameObject[] GongnengBtnGOs;
        public Transform GongnengBtnParent;
        private float _bgWidth;
        private float _bgHeight;
        private GameObject _targetGongnengbtnGO;

        private float _targetScale;
        private int _targetIndex;

        /// <summary>
        /// Set once every button has finished expanding and cleared once all have collapsed;
        /// OnClick reads it to pick which animation to run.
        /// </summary>
        private bool _isShowGongnengbtn;
        /// <summary>
        /// Lets OnEnable and OnDisable skip their work on the first cycle; the first OnDisable
        /// clears it.
        /// </summary>
        private bool _isFirst = true;

        public override void Start()
        {
            base.Start();

            // Looks the sibling up by name under the sprite's parent; FindChild returns null when
            // no child has that name.
            _zhekouTran = ShanshuoUi.transform.parent.FindChild("Backgroundzhekou");
            foreach (GameObject btnGO in GongnengBtnGOs)
            {
                // Buttons start collapsed (scale 0, z kept at 1) so the first expand grows them
                // from nothing.
                btnGO.transform.localScale = new Vector3(0, 0, 1);
            }
        }

        //设置新手礼包界面
        public void AddXinsoulibao()
        {
            // Spawns the gift panel under this screen. The prefab's local position, rotation and
            // scale are copied after parenting because assigning transform.parent keeps the world
            // pose and recomputes the local values.
            GameObject go = Instantiate(XinshoulibaoGO) as GameObject;
            go.transform.parent = transform;
            go.transform.localPosition = XinshoulibaoGO.transform.localPosition;
            go.transform.localRotation = XinshoulibaoGO.transform.localRotation;
            go.transform.localScale = XinshoulibaoGO.transform.localScale;
            // Grants 15000 gold and two uses of m_DaZhaoGeShu, then reports both through
            // CallAndroid; the gold message carries the new total after the addition.
            PlayerData.m_currencyGold += 15000;
            PlayerData.m_DaZhaoGeShu += 2;
            GlobalMethod.Instance.CallAndroid("GetCurrency", "领取新手礼包获得,黄金,15000," + PlayerData.m_currencyGold);
            GlobalMethod.Instance.CallAndroid("GetItem", "必杀技,2");
          
            // Kept so Lingquxinshoulibao can destroy this instance and show the cover again.
            m_xinshoulibao = go;
            Fengmian.SetActive(false);
        }

        public override void OnEnable()
        {
            base.OnEnable();
            
            // The first enable does nothing here. Later enables show the backgrounds, play the
            // menu music, and start the flash and shake effects that OnDisable stops.
            if (_isFirst)
            {
                
            }
            else
            {
                UiCtrl.Instance.ShowAllBg(true, transform);
                GameManager.instance.m_music.Play(MusicManager.Track.MENU);
                ShanshuoCtrl.Instance.StartShanshuo(ShanshuoUi);
                ShanshuoCtrl.Instance.StartDoudong(_zhekouTran);
            }

        }

        public override void OnDisable()
        {
            base.OnDisable();

            // Mirror of OnEnable: the first disable only clears _isFirst, so nothing is stopped
            // that was never started.
            if (_isFirst)
            {
                _isFirst = false;
            }
            else
            {
                UiCtrl.Instance.DestoryAllBg();
                ShanshuoCtrl.Instance.StopShanshuo(ShanshuoUi);
                ShanshuoCtrl.Instance.StopDoudong(_zhekouTran);
            }

        }

        private void SetGongnengBtns()
        {
            // Always restarts from the first button at scale 0; the timer then calls
            // ShowGongnengBtn every 0.02 seconds.
            _targetIndex = 0;
            _targetScale = 0;
            _targetGongnengbtnGO = GongnengBtnGOs[_targetIndex];
            InvokeRepeating("ShowGongnengBtn", 0, 0.02f);
        }

        private void ShowGongnengBtn()
        {
            // Each tick grows the current button by 0.1. Once the scale reaches 1 it is clamped,
            // and the next button is set to 0 and grown on the following ticks, about eleven ticks
            // per button.
            if (_targetScale < 1)
            {
                _targetScale += 0.1f;
                _targetGongnengbtnGO.transform.localScale = new Vector3(_targetScale, _targetScale, 1);
            }
            else
            {
                _targetScale = 1;
                _targetGongnengbtnGO.transform.localScale = new Vector3(_targetScale, _targetScale, 1);

                // Index 3 is the last button animated; finishing it stops the timer and marks the
                // buttons as shown, about 44 ticks (near 0.9 s) for all four.
                if (_targetIndex < 3)
                {
                    _targetIndex++;
                    _targetScale = 0;
                    _targetGongnengbtnGO = GongnengBtnGOs[_targetIndex];
                    _targetGongnengbtnGO.transform.localScale = new Vector3(_targetScale, _targetScale, 1);
                }
                else
                {
                    CancelInvoke("ShowGongnengBtn");
                    _isShowGongnengbtn = true;
                }
            }
        }

        private void CloseGongnengBtn()
        {
            // Starts from _targetIndex, which a finished expand leaves at 3, so the buttons shrink
            // last to first.
            _targetScale = 1;
            _targetGongnengbtnGO = GongnengBtnGOs[_targetIndex];
            InvokeRepeating("HiddenGongnengBtn", 0, 0.02f);
        }

        private void HiddenGongnengBtn()
        {
            // The test comes before the subtraction, and its 0.04 threshold lets a value that ten
            // 0.1 steps leave near zero be clamped to 0 instead of taking one more step below
            // zero.
            if (_targetScale > 0.04f)
            {
                _targetScale -= 0.1f;
                _targetGongnengbtnGO.transform.localScale = new Vector3(_targetScale, _targetScale, 1);
            }
            else
            {
                _targetScale = 0;
                _targetGongnengbtnGO.transform.localScale = new Vector3(_targetScale, _targetScale, 1);

                // Stepping back to index 0 ends the collapse: the timer is cancelled and
                // _isShowGongnengbtn cleared, so the next click expands again.
                if (_targetIndex > 0)
                {
                    _targetIndex--;
                    _targetScale = 1;
                    _targetGongnengbtnGO = GongnengBtnGOs[_targetIndex];
                    _targetGongnengbtnGO.transform.localScale = new Vector3(_targetScale, _targetScale, 1);
                }
                else
                {
                    CancelInvoke("HiddenGongnengBtn");
                    _isShowGongnengbtn = false;
                }
            }
        }

        public override void Update()
        {
            base.Update();

            // Keyboard shortcuts: V shows a prompt with the text OK, and C resets saved progress.
            if (Input.GetKeyDown(KeyCode.V))
            {
                UiCtrl.Instance.AddTishikuangGO(transform, "OK");
            }
            if (Input.GetKeyDown(KeyCode.C))
            {
                //脚本测试清除数据
                PlayerPrefs.SetString("jilushijian", "0");
                PlayerPrefs.SetInt("shengliguanqia", 0);
                PlayerData.CreateDefault();
                print("清除数据！");
            }
            // Escape opens the same quit confirmation as BtnTuichu, tagged tuichutanchu.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ConnectEclipseCtrl.Instance.Tanchukuang("是否退出游戏？", "tuichutanchu");
            }

        }

        private void Lingquxinshoulibao()
        {
            // Undoes AddXinsoulibao: the cover is shown again and the spawned panel destroyed,
            // then the menu moves to ScreenWujiangjiemian.
            Fengmian.SetActive(true);
            Destroy(m_xinshoulibao);
            m_menuManager.SetScreen("ScreenWujiangjiemian");
        }
        public override void OnClick(GameObject button)
        {
            base.OnClick(button);
            // Dispatches on the clicked object's name; a button whose name matches no case does
            // nothing.
            switch (button.name)
            {
                case "BtnShangcheng":
                    m_menuManager.SetScreen("ScreenShangdian");
                    break;
                case "BtnJineng":
                    m_menuManager.SetScreen("ScreenJinengjiemian");
                    break;
                case "BtnDuihuan":
                    ConnectEclipseCtrl.Instance.Duihuankuang();
                    print("兑换界面");
                    break;
                case "BtnGongneng":
                    // Toggle: collapse when the buttons are fully shown, otherwise run the expand
                    // animation.
                    if (_isShowGongnengbtn)
                    {
                        CloseGongnengBtn();
                    }
                    else
                    {
                        SetGongnengBtns();
                    }

                    break;
                case "Btnkaishi":
                    m_menuManager.SetScreen("ScreenWujiangjiemian");
                    break;
                case "BtnShezhi":
                    m_menuManager.SetScreen("ScreenOptions");
                    print("设置界面");
                    break;
                case "BtnBangzhu":
                    // The same ScreenBangzhu screen is opened with bangzhu or guanyu as its
                    // parameter.
                    m_menuManager.SetScreen("ScreenBangzhu", "bangzhu");
                    print("帮助界面");
                    break;
                case "BtnGuanyu":
                    m_menuManager.SetScreen("ScreenBangzhu", "guanyu");
                    print("关于界面");
                    break;
                case "BtnXinshoulibao":
                    print("ofcourse");
                    Lingquxinshoulibao();
                    break;
                case "BtnTuichu":
                    ConnectEclipseCtrl.Instance.Tanchukuang("是否退出游戏？", "tuichutanchu");
                    print("退出");
                    break;
                default:
                    break;
            }
        }
    }
}
