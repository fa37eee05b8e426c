/*
 * Fills the pause panel each time it is re-enabled. Below level 100 it shows the normal panel with
 * the three trophy rows from UiCtrl.GetRenwuwanchengInfo; otherwise it shows the special panel.
 * The first OnEnable only clears _isFirst and changes nothing else.
 */
using UnityEngine;

namespace Assets.Scripts.AddScripts
{
    public class YouxizantingCtrl : MonoBehaviour
    {
        public GameObject TeshuGO;
        public GameObject PutongGO;

        public UILabel[] ShuomingLabels;
        public UISprite[] StateSprites;
        public UISprite[] JiangbeiSprites;
        public UILabel[] JiangbeiShuLabels;

        private ScreenMap m_screen;
        private bool _isFirst = true;

        void Awake()
        {
            m_screen = FindObjectOfType(typeof(ScreenMap)) as ScreenMap;
        }

        void OnEnable()
        {
            if (!_isFirst)
            {
                if (UiCtrl.Instance.GetNowGuanqia() < 100)
                {
                    TeshuGO.SetActive(false);
                    PutongGO.SetActive(true);
                    SetYouxizanting(UiCtrl.Instance.GetRenwuwanchengInfo());
                }
                else
                {
                    PutongGO.SetActive(false);
                    TeshuGO.SetActive(true);
                }
            }
            else
            {
                _isFirst = false;
            }
        }

        /// <summary>
        /// Expects at least three entries, one per set of labels and sprites; a null entry leaves
        /// that row unchanged.
        /// </summary>
        public void SetYouxizanting( object[][] value )
        {
            for (int i = 0; i < 3; i++)
            {
                SetValue(i, value[i]);
            }
        }

        private void SetValue( int index, object[] value )
        {
            if (value != null)
            {
                ShuomingLabels[index].text = (string) value[0];
                // Achieved rows get the completed state and trophy sprites, and all other rows get
                // the unfinished ones.
                var isComplete = (bool) value[1];
                StateSprites[index].spriteName = isComplete ? "UI_sanguo_wancheng01" : "UI_sanguo_weiwan01";
                JiangbeiSprites[index].spriteName = isComplete ? "UI_sanguo_qiangbei01" : "UI_sanguo_jiangbei02";
                var jiangbeiShu = (int) value[2];
                JiangbeiShuLabels[index].text = "x" + jiangbeiShu;
            }
        }
    }
}
