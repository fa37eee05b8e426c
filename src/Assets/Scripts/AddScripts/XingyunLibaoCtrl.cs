/*
 * Shows a gift panel (LibaoGO) at most once per session, after 300 seconds from Start and once the
 * tutorial state reaches 5. It stays hidden if the panel was already handled today or has been
 * claimed more than once. The PlayerPrefs string jilushijian holds year, month, day, hour, minute,
 * second and claim count, comma separated; Start reads it, and Lingqu and CloseLiBao rewrite it.
 * IsGameStart hides the panel while a game runs and brings it back afterwards.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.AddScripts
{
    public class XingyunLibaoCtrl : MonoBehaviour
    {
        public GameObject LibaoGO;

        public static XingyunLibaoCtrl Instance;

        private bool _isGameStart = false;
        /// <summary>
        /// Set when the stored date is today or the panel was already shown this session; it blocks
        /// any further automatic showing.
        /// </summary>
        private bool _isYijinglingguo = false;
        private bool _isShijianStart = false;
        private bool _isYijingShow = false;
        private int _lingquTimes = 0;
        private DateTime _currentTime;
        /// <summary>
        /// Delay in seconds, counted from the time taken in Start.
        /// </summary>
        private int _lanchiShijian = 300;

        public bool IsGameStart
        {
            get { return _isGameStart; }
            set { _isGameStart = value;
                if (_isGameStart)
                {
                    // Remembers that the panel was open, so that setting the flag back to false
                    // can restore it.
                    if (LibaoGO.activeSelf) { _isYijingShow = true; LibaoGO.SetActive(false); }
                }
                else
                {
                    if (_isYijingShow) { _isYijingShow = false; LibaoGO.SetActive(true); }
                }
            }
        }

        void Start()
        {
            Instance = this;
            LibaoGO.SetActive(false);
            _currentTime = DateTime.Now;
            Panduanshijian();
        }

        private void Panduanshijian()
        {
            var jilushijian = PlayerPrefs.GetString("jilushijian");
            var dateValues = jilushijian.Split(',');
            // A missing key gives an empty string, which splits into one field, so nothing is
            // restored.
            if (dateValues.Length != 7)
            {
                return;
            }
            _lingquTimes = int.Parse(dateValues[6]);
            if (int.Parse(dateValues[0]) == _currentTime.Year && int.Parse(dateValues[1]) == _currentTime.Month && int.Parse(dateValues[2]) == _currentTime.Day)
            {
                _isYijinglingguo = true;
            }
        }

        private void ShowXingyunlibao()
        {
            if (_lingquTimes > 1 || _isYijinglingguo || _isGameStart || LibaoGO.activeSelf) { return; }
            var time = DateTime.Now-_currentTime;
            // Whole elapsed seconds: 0 days, 0 hours, 5 minutes and 1 second give 301, just over
            // the 300-second delay.
            var times = time.Seconds + time.Minutes*60 + time.Hours*3600+time.Days*24*3600;
            if (times > _lanchiShijian && PlayerData.m_TutorialState >= 5)
            {
                LibaoGO.SetActive(true);
                _isYijinglingguo = true;
            }
        }

        public void ShowChaozhilibao()
        {
            LibaoGO.SetActive(true);
        }

        void Update()
        {
            ShowXingyunlibao();
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                CloseLiBao();
            }
        }

        public void Lingqu()
        {
            var dateNow = DateTime.Now;
            // The count is saved together with today's date, so Start in a later session sees
            // both.
            _lingquTimes++;
            string jilushijian = dateNow.Year + "," + dateNow.Month + "," + dateNow.Day + "," + dateNow.Hour + "," + dateNow.Minute + "," + dateNow.Second + "," + _lingquTimes;
            PlayerPrefs.SetString("jilushijian", jilushijian);
            PlayerData.m_currencyGold += 30000;
            PlayerData.m_DaZhaoGeShu++;
            ScreenShiqiCtrl.Instance.Jiesuoshiqilan();
            UiCtrl.Instance.SetCoins(PlayerData.m_currencyGold);
            Debug.Log("幸运礼包领取!");
            LibaoGO.SetActive(false);
        }

        /// <summary>
        /// Also called on every Escape press from Update, whether the panel is visible or not. It
        /// writes today's date, so the panel does not show again automatically until another day.
        /// </summary>
        public void CloseLiBao()
        {
            var dateNow = DateTime.Now;
            string jilushijian = dateNow.Year + "," + dateNow.Month + "," + dateNow.Day + "," + dateNow.Hour + "," + dateNow.Minute + "," + dateNow.Second + "," + _lingquTimes;
            PlayerPrefs.SetString("jilushijian", jilushijian);
            LibaoGO.SetActive(false);
        }

        void OnClick(GameObject button)
        {
            switch (button.name)
            {
                case "BtnLingqu":
                    // The claim button starts a purchase through ConnectEclipseCtrl instead of
                    // calling Lingqu here.
                    ConnectEclipseCtrl.Instance.BuyThings(3, 1, 6, false);
                    break;
                case "BtnClose":
                    CloseLiBao();
                    break;

            }
        }
    }
}
