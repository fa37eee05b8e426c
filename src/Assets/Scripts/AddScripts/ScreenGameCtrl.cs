/*
 * Runs the in-battle HUD for the selected hero. Each frame it finds that hero's WuJiang in
 * GlobalMethod.Instance.m_WuJiangBallistaDic, using the name at
 * PlayerManager.Instance.m_SelectWuJiangNum in _nameStrings. When a value has changed, it redraws
 * the life and mana bars, each with a second bar that drains after the first on a 0.02 s timer. It
 * also pulses the ultimate background, shows short scaling prompts, and keeps a coin counter fed
 * by EventManager.OnUpdateLabel while enabled. At battle end it shows the win or loss panel and
 * credits gold to PlayerData. Start must have run before other calls, since it fills the name
 * tables and publishes the static Instance.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.AddScripts
{
    public class ScreenGameCtrl : MonoBehaviour
    {
        private int m_goldBonus = 1000;
       

        public UISprite DazhaoShanshuoBg;
        public GameObject DazhaoGO;

        public Transform TopTran;
        public Transform LiftTopTran;
        public Transform RightTopTran;

        private BattleManager m_battle;

        public GameObject PutongShengliGO;
        public GameObject PutongShibaiGO;

        private ScreenMap m_map;

        public UISprite[] JinengSprite;
        public UISprite HeadPhoto;
        public GameObject Jindutiao;

        public UILabel LifeLabel;//血量数字显示
        public UISprite LifeArticle1;
        public UISprite LifeArticle2;//血量
        public UILabel ManaLabel;//魔法值数字显示
        public UISprite ManaArticle1;
        public UISprite ManaArticle2;//魔法值

        private int _allCoin = -1;

        private int _remainTime = 30;

        /// <summary>
        /// _valueLife is the value the front bar shows, _valueOldLife is where the trailing bar
        /// stands, and _valueAllLife is the maximum used for both ratios; the mana fields below
        /// follow the same scheme.
        /// </summary>
        private float _valueLife;
        private float _valueOldLife;
        private float _valueAllLife;

        private float _valueMana;
        private float _valueOldMana;
        private float _valueAllMana;
        private float _valueManas = -1;
        private bool _isEnableFirst = true;

        public int m_TongJiGold = 0;
        public UILabel CoinLabel;

        //胜利界面弹框对象
        public GameObject TishikuangGO;
        //动态名字
        private string[] _nameStrings;
        //头像名字
        private string[] _touxiangStrings;
        //技能名字
        private string[] _jinengStrings;

        /// <summary>
        /// _shanshuoTime bounces between 0 and 15, moving by _fangxiang (+1 or -1) each frame.
        /// </summary>
        private int _shanshuoTime = 1;
        private int _fangxiang = 1;

        /// <summary>
        /// Current scale of the prompt while it grows from 0.1 to 1.
        /// </summary>
        private float _tishikuangScale = 0.1f;

        /// <summary>
        /// Set in Start, so it stays null until this component has started.
        /// </summary>
        public static ScreenGameCtrl Instance;

        //首胜相关
        private int _ti;
        private bool _isLianji;

        private Vector3[] _posVec;

        //判断游戏是否暂停
        private bool _isPause;

        /// <summary>
        /// Cleared on every enable after the first; when set before a re-enable, OnEnable leaves
        /// the HUD layout in place.
        /// </summary>
        public bool IsPause
        {
            get { return _isPause; }
            set { _isPause = value; }
        }

        private void Start()
        {
            Instance = this;

            // Found once here and read in OnEnable.
            m_map = FindObjectOfType(typeof(ScreenMap)) as ScreenMap;

            // All three tables share the hero order of m_SelectWuJiangNum; _jinengStrings holds
            // three skill icons per hero in that order.
            _nameStrings = new string[] { "刘备", "诸葛亮", "关羽", "赵云" };
            _touxiangStrings = new string[] { "UI_sanguo_touxiangliubei_yuan", "UI_sanguo_touxiangzhugeliang_yuan", "UI_sanguo_touxiangguanyu_yuan", "UI_sanguo_touxiangzhaoyun_yuan" };
            _jinengStrings = new string[] { "UI_sanguo_liubeidong01", "UI_sanguo_liubeidong02", "UI_sanguo_liubeidong03", "UI_sanguo_zhaobeidongzhugeliang01", "UI_sanguo_zhaobeidongzhugeliang02", "UI_sanguo_zhubeidongzhugeliang03", "UI_sanguo_guabeidong01", "UI_sanguo_guabeidong02", "UI_sanguo_guabeidong03", "UI_sanguo_zhaobeidongzhaoyun01", "UI_sanguo_zhaobeidongzhaoyun02", "UI_sanguo_zhaobeidongzhaoyun03" };
            _posVec = new Vector3[] { new Vector3(106, 150, 0), new Vector3(106, -84, 0) };
            Init();
        }

        //记录胜利关卡数
        public void Jilushengliguanqia(bool isLost)
        {
            // Saved progress only moves forward and only on a win. Example: saved 3, current 4 and
            // won gives 4; a loss, or a current level of 3 or less, leaves it at 3.
            if (UiCtrl.Instance.GetNowGuanqia() > PlayerPrefs.GetInt("shengliguanqia"))
            {
                if (!isLost)
                {
                    PlayerPrefs.SetInt("shengliguanqia", UiCtrl.Instance.GetNowGuanqia());
                }
            }
        }

        //控制台测试
        public void DebugInfo()
        {
            Debug.Log("当前关卡：" + UiCtrl.Instance.GetNowGuanqia());
            Debug.Log("胜利关卡：" + PlayerPrefs.GetInt("shengliguanqia"));
        }

        private void Init()
        {
            // The prompt and both end panels start hidden.
            TishikuangGO.SetActive(false);
            HiddenGameOver();
        }
        //初始化胜利和失败弹框
        public void HiddenGameOver()
        {
            PutongShengliGO.SetActive(false);
            PutongShibaiGO.SetActive(false);
        }

        //激活不同弹出界面时设置动态UI位置
        public void SetScreenGameUIPos(Vector3 liftPos, Vector3 rightPos, Vector3 topPos, bool isXianshiDazhao)
        {
            LiftTopTran.localPosition = liftPos;
            RightTopTran.localPosition = rightPos;
            TopTran.localPosition = topPos;

            DazhaoGO.SetActive(isXianshiDazhao);
        }

        private void OnEnable()
        {
            // Subscribed here and removed in OnDisable, so the counter updates only while the HUD
            // is enabled and a re-enable never adds a second handler.
            EventManager.OnUpdateLabel += SetCoins;

            // The first OnEnable runs before Start has set m_map, so it skips this block.
            if (!_isEnableFirst)
            {

                // Entering a level above the best one won, when not returning from a pause and
                // with XuanZeGuanKa below 100, moves the corner and top panels off screen and
                // hides the ultimate button.
                if (UiCtrl.Instance.GetNowGuanqia() > PlayerPrefs.GetInt("shengliguanqia") && !_isPause && m_map.XuanZeGuanKa < 100)
                {
                    SetScreenGameUIPos(new Vector3(-1000, 0, 0), new Vector3(1000, 0, 0), new Vector3(0, 500, 0), false);
                }

                _isPause = false;
                XingyunLibaoCtrl.Instance.IsGameStart = true;
            }
        }

        private void OnDisable()
        {
            // The first disable only clears _isEnableFirst; later ones tell XingyunLibaoCtrl the
            // game has stopped.
            if (!_isEnableFirst)
            {
                XingyunLibaoCtrl.Instance.IsGameStart = false;
            }
            else
            {
                _isEnableFirst = false;
            }

            EventManager.OnUpdateLabel -= SetCoins;
        }

        public void SetHeadPhoto(int index)
        {
            // index picks the hero, and its skill icons are entries index*3 to index*3+2, e.g.
            // index 2 gives entries 6, 7 and 8; with more than three JinengSprite entries the loop
            // would read the next hero's icons or run past the end.
            HeadPhoto.spriteName = _touxiangStrings[index];

            for (int i = 0; i < JinengSprite.Length; i++)
            {
                SetJinengIcon(i, _jinengStrings[index * 3 + i]);
            }
        }
        //打仗菜单技能图标
        private void SetJinengIcon(int index, string jinengName)
        {
            JinengSprite[index].spriteName = jinengName;
            // The child named Background under the icon's parent gets the same sprite.
            JinengSprite[index].transform.parent.FindChild("Background").GetComponent<UISprite>().spriteName = jinengName;
        }

        //血量赋值等刷新
        public void SetLifeNum(float nowNum, float allNum)
        {
            // Negative life is shown as 0.
            if (nowNum < 0)
            {
                nowNum = 0;
            }

            // A changed maximum, such as a new hero or the first call while _valueAllLife is still
            // 0, resets the trailing value to the current one, so the trailing bar does not
            // animate on the old scale.
            if (Mathf.Abs(allNum - _valueAllLife) > 0)
            {
                _valueAllLife = allNum;
                _valueOldLife = nowNum;
            }

            _valueLife = nowNum;
            LifeLabel.text = nowNum + "/" + _valueAllLife;

            // The front bar is set at once. Example: 600 of 1000 gives 0.6.
            float percnet = nowNum / _valueAllLife;
            LifeArticle1.fillAmount = percnet;

            // Cancelling before restarting keeps a single drain timer. Continuing the example with
            // the trailing value at 800, DownLife lowers it by 1 each 0.02 s tick and reaches 600
            // after 200 ticks, about 4 s.
            CancelInvoke("DownLife");
            InvokeRepeating("DownLife", 0, 0.02f);
        }
        //蓝量赋值等刷新
        public void SetManaNum(float nowNum, float allNum)
        {
            if (nowNum < 0)
            {
                nowNum = 0;
            }

            // Same reset rule as for life when the maximum mana changes.
            if (Mathf.Abs(allNum - _valueAllMana) > 0)
            {
                _valueAllMana = allNum;
                _valueOldMana = nowNum;
            }

            _valueMana = nowNum;
            ManaLabel.text = nowNum + "/" + _valueAllMana;
            float percnet = nowNum / _valueAllMana;
            ManaArticle1.fillAmount = percnet;

            // Same single-timer restart as SetLifeNum, here driving DownMana.
            CancelInvoke("DownMana");
            InvokeRepeating("DownMana", 0, 0.02f);
        }

        //临时数字增减函数
        private void DownLife()
        {
            // Steps the trailing value down one unit per tick and redraws the trailing bar; once
            // it is not above the current value, it jumps to it and the timer stops.
            if (_valueOldLife > _valueLife)
            {
                _valueOldLife--;
                LifeArticle2.fillAmount = _valueOldLife / _valueAllLife;
            }
            else
            {
                _valueOldLife = _valueLife;
                CancelInvoke("DownLife");
            }
        }

        private void DownMana()
        {
            // Mana counterpart of DownLife, one unit per tick.
            if (_valueOldMana > _valueMana)
            {
                _valueOldMana--;
                ManaArticle2.fillAmount = _valueOldMana / _valueAllMana;
            }
            else
            {
                _valueOldMana = _valueMana;
                CancelInvoke("DownMana");
            }
        }

        private void UpLife()
        {
            if (_valueOldLife < _valueLife)
            {
                _valueOldLife++;
                LifeArticle2.fillAmount = _valueOldLife;
            }
            else
            {
                _valueOldLife = _valueLife;
                CancelInvoke("UpLife");
            }
        }
        private void UpMana()
        {
            if (_valueOldMana < _valueMana)
            {
                _valueOldMana++;
                ManaArticle2.fillAmount = _valueOldMana;
            }
            else
            {
                _valueOldMana = _valueMana;
                CancelInvoke("UpMana");
            }
        }
        //设置实例字符串赋值到静态里面对应判断武将名字，用以添加武将头像与技能名。
        public void SetLife()
        {
            // Finds the selected hero's WuJiang by its name in _nameStrings.
            string name = _nameStrings[PlayerManager.Instance.m_SelectWuJiangNum];
            WuJiang wuJiang = GlobalMethod.Instance.m_WuJiangBallistaDic[name];
            // Redraws only when HP differs from the shown value, so the drain timer is not
            // restarted every frame.
            if (Mathf.Abs(wuJiang.m_Hp - _valueLife) > 0)
            {
                SetLifeNum(wuJiang.m_Hp, wuJiang.m_MaxHp);
            }
        }

        public void SetMana()
        {
            string name = _nameStrings[PlayerManager.Instance.m_SelectWuJiangNum];
            WuJiang wuJiang = GlobalMethod.Instance.m_WuJiangBallistaDic[name];
            if (Mathf.Abs(wuJiang.m_Mp - _valueManas) > 0)
            {
                SetManaNum(wuJiang.m_Mp, wuJiang.m_MaxMp);
            }
        }
        //获得金币后刷新显示
        public void SetCoins(int num)
        {
            // Keeps a running total: each event adds num rather than replacing the value.
            m_TongJiGold += num;
            CoinLabel.text = Convert.ToString(m_TongJiGold);
        }

        private void DazhaobeijingShanshuo()
        {
            // Trace: counting up from 1, the counter reaches 15, the test fails, the direction
            // flips and it counts down to 0, then flips back, so one full pulse takes 30 frames.
            if (_shanshuoTime < 15 && _shanshuoTime > 0)
            {
                _shanshuoTime += _fangxiang;
            }
            else
            {
                _fangxiang *= -1;
                _shanshuoTime += _fangxiang;
            }
            // The counter, out of 15, goes to Easing.Apply with LINEAR easing to pick a colour
            // between white at alpha 125 and opaque white.
            DazhaoShanshuoBg.color = Easing.Apply(new Color32(255, 255, 255, 125), new Color32(255, 255, 255, 255), _shanshuoTime, 15, EasingType.LINEAR);
        }

        public void Update()
        {
            // Per frame: pulse the background, then poll life and mana so the bars follow changes
            // made to the hero from anywhere.
            DazhaobeijingShanshuo();
            SetLife();
            SetMana();
        }

        public void ShowJindu()
        {
            Jindutiao.SetActive(true);
        }
        public void Hiddenjindu()
        {
            Jindutiao.SetActive(false);
        }

        //判断是否满血状态
        public void IsFullLife()
        {
            WuJiang wuJiang = GlobalMethod.Instance.m_WuJiangBallistaDic[_nameStrings[PlayerManager.Instance.m_SelectWuJiangNum]];
            // Below maximum, BuyThings is called to start a purchase; at full life only a prompt
            // is shown.
            if (wuJiang.m_Hp < wuJiang.m_MaxHp)
            {
                ConnectEclipseCtrl.Instance.BuyThings(5, 1, 2, true);

            }
            else
            {
                Debug.Log("血量已满！");
                SetTishiKuang("血量已满！");
            }
        }
        //判断是否满魔法状态
        public void IsFullMana()
        {
            WuJiang wuJiang = GlobalMethod.Instance.m_WuJiangBallistaDic[_nameStrings[PlayerManager.Instance.m_SelectWuJiangNum]];
            if (wuJiang.m_Mp < wuJiang.m_MaxMp)
            {
                // Sets the time scale to 0 before the purchase dialog tagged maimofa; Invoke
                // timers run on scaled time, so bar drains and prompts also freeze while it stays
                // 0.
                Time.timeScale = 0;
                ConnectEclipseCtrl.Instance.Tanchukuang("2元购买1次补充法力（补满），是否确认购买？", "maimofa");

            }
            else
            {
                Debug.Log("魔法已满！");
                SetTishiKuang("魔法已满！");
            }
        }
        //增血功能
        public void AddFullLife()
        {
            WuJiang wuJiang = GlobalMethod.Instance.m_WuJiangBallistaDic[_nameStrings[PlayerManager.Instance.m_SelectWuJiangNum]];
            // Writes into the shared WuJiang; the next Update's SetLife sees the change and
            // redraws the bar.
            wuJiang.m_Hp = wuJiang.m_MaxHp;
        }
        //加魔法
        public void AddFullMana()
        {
            WuJiang wuJiang = GlobalMethod.Instance.m_WuJiangBallistaDic[_nameStrings[PlayerManager.Instance.m_SelectWuJiangNum]];
            wuJiang.m_Mp = wuJiang.m_MaxMp;
        }
        //提示框功能
        private void SetTishiKuang(string str)
        {
            // Cancelling both timers lets a new message restart the grow and keeps an earlier
            // scheduled hide from closing it early.
            CancelInvoke("Tishikuang");
            CancelInvoke("HiddenTishikuang");
            TishikuangGO.transform.FindChild("TishiLabel").GetComponent<UILabel>().text = str;
            _tishikuangScale = 0.1f;
            TishikuangGO.transform.localScale = new Vector3(_tishikuangScale, _tishikuangScale, _tishikuangScale);
            TishikuangGO.SetActive(true);
            InvokeRepeating("Tishikuang", 0, 0.02f);
        }
        private void Tishikuang()
        {
            // Grows by 0.03 per 0.02 s tick, about 30 ticks (0.6 s) from 0.1 to 1, then stays at
            // full size for 1 second before HiddenTishikuang hides it.
            if (_tishikuangScale < 1f)
            {
                _tishikuangScale += 0.03f;
                TishikuangGO.transform.localScale = new Vector3(_tishikuangScale, _tishikuangScale, _tishikuangScale);
            }
            else
            {
                _tishikuangScale = 1;
                TishikuangGO.transform.localScale = new Vector3(_tishikuangScale, _tishikuangScale, _tishikuangScale);
                CancelInvoke("Tishikuang");
                Invoke("HiddenTishikuang", 1);
            }
        }
        private void HiddenTishikuang()
        {
            TishikuangGO.SetActive(false);
            CancelInvoke("HiddenTishikuang");
        }

        //打仗结束函数
        public void ShowPutongjieshu(int xueliangGold)
        {
            // BattleManager is found on first use and cached.
            if (m_battle == null)
            {
                m_battle = FindObjectOfType(typeof(BattleManager)) as BattleManager;
            }

            // Exactly one of the two panels is shown, chosen by m_isLost.
            PutongShengliGO.SetActive(!m_battle.m_isLost);
            PutongShibaiGO.SetActive(m_battle.m_isLost);

            if (m_battle.m_isLost)
            {
                Transform icon0 = PutongShibaiGO.transform.FindChild("Icon").FindChild("Icon0");
                Transform icon1 = PutongShibaiGO.transform.FindChild("Icon").FindChild("Icon1");

                TweenPosition pos = icon0.GetComponent<TweenPosition>();
                TweenColor color = icon0.GetComponent<TweenColor>();

                TweenPosition pos1 = icon1.GetComponent<TweenPosition>();
                TweenColor color1 = icon1.GetComponent<TweenColor>();

                // Each tween is reset and enabled so it replays from its start on every loss.
                pos.Reset();
                pos.enabled = true;
                color.Reset();
                color.enabled = true;
                pos1.Reset();
                pos1.enabled = true;
                color1.Reset();
                color1.enabled = true;

                // A loss awards no gold.
                m_goldBonus = 0;
            }
            else
            {
                UILabel killLabel = PutongShengliGO.transform.FindChild("shadishu").FindChild("LabelValue").GetComponent<UILabel>();
                UILabel streakLabel = PutongShengliGO.transform.FindChild("MaxLianjishu").FindChild("LabelValue").GetComponent<UILabel>();
                UILabel lifeLabel = PutongShengliGO.transform.FindChild("Shengyushengming").FindChild("LabelValue").GetComponent<UILabel>();
                UILabel goldLabel = PutongShengliGO.transform.FindChild("huodejinbi").FindChild("LabelValue").GetComponent<UILabel>();

                WuJiang wuJiang = GlobalMethod.Instance.m_WuJiangBallistaDic[_nameStrings[PlayerManager.Instance.m_SelectWuJiangNum]];
                // Life below 0 is shown as 0, formatted with group separators.
                lifeLabel.text = string.Format("{0:n0}", wuJiang.m_Hp > 0 ? wuJiang.m_Hp : 0);

                GlobalMethod.Instance.GunDong(0, m_battle.m_battleKillCount, 2, killLabel);
                GlobalMethod.Instance.GunDong(0, m_battle.m_battleKillStreakMax, 2, streakLabel);
                // Integer percentage of remaining life, e.g. 437 of 1200 gives 43700 / 1200 = 36.
                int lifepercent = (wuJiang.m_Hp > 0 ? wuJiang.m_Hp : 0) * 100 / wuJiang.m_MaxHp;
                GlobalMethod.Instance.GunDong(0, lifepercent, 2, lifeLabel);

                // Gold is PlayerData.m_TongJiGold plus the best kill streak plus xueliangGold,
                // e.g. 300 + 12 + 50 = 362.
                m_goldBonus = PlayerData.m_TongJiGold + m_battle.m_battleKillStreakMax + xueliangGold;
                //获得的黄金数量说明
                GlobalMethod.Instance.GunDong(0, m_goldBonus, 2, goldLabel);
            }
            //获得黄金
            PlayerData.m_currencyGold += m_goldBonus;
            // Reported even for a loss, where the amount is 0; the message carries the new gold
            // total.
            GlobalMethod.Instance.CallAndroid("GetCurrency", "关卡通过获得,黄金," + m_goldBonus.ToString() + "," + PlayerData.m_currencyGold.ToString());
        }
    }
}
