/*
 * A floating health bar above a creature. Each frame it scales the bar by camera distance relative
 * to the distance at Start and turns it toward the menu camera. It also shows damage numbers and
 * plays a critical-hit flash that grows over a few frames. Initialize must run before
 * ShangHaiXianShi, because the label and flash objects are looked up there.
 */
using UnityEngine;

public class xuetiao : MonoBehaviour
{
    public Transform UI;    //血条显示组件
    private float Fomat;

    public Transform Head; //生物头部   
    private UISprite m_Front;  //血条显示
    private TweenAlpha m_Label;
    private GameObject m_BaojiBg;
    private int m_time;
    private bool m_isJishi;
    private bool m_isBaojiDonghua;
    public bool m_HideUI;
    private float m_baojiScale = 0.1f;

    /// <summary>
    /// 获得组件
    /// </summary>
    void Awake() 
    {
        
        m_Front = UI.FindChild("Front").GetComponent<UISprite>();
        Destroy(UI.FindChild("ShuZi").gameObject);
        Assets.Scripts.AddScripts.UiCtrl.Instance.AddBaojiGO(UI);
    }
	void Start () 
	{
        // This starting distance is the reference against which later distances are compared.
        Fomat = Vector3.Distance(Head.position, Camera.main.transform.position);
	}
	
	void Update () 
	{
        //暴击闪屏动画 time:0.5s(12) scale:0.1->1
        if (m_isJishi)
        {
            // m_time counts frames, not seconds.
            m_time--;
            // Once fewer than 10 frames remain, the scale grows by 0.3 per frame until it reaches
            // at least 1.
            if (m_isBaojiDonghua && m_time < 10)
            {
                if (m_baojiScale < 1)
                {
                    m_baojiScale += 0.3f;
                    m_BaojiBg.transform.parent.localScale = new Vector3(m_baojiScale, m_baojiScale, m_baojiScale);
                }           
            }
            // Starting from 12, this hides the flash on the 13th frame and resets the scale for
            // the next hit.
            if (m_time < 0)
            {
                m_BaojiBg.SetActive(false);
                m_isJishi = false;
                m_baojiScale = 0.1f;
            }      
        }

        //血条大小变化
        var Distance2 = Vector3.Distance(Head.position, Camera.main.transform.position);
        var FormatScale2 = Fomat / Distance2;
        // The factor works out to 0.3*d/d0 + 0.7. At the starting distance it is 1; at twice that
        // distance it is 1.3.
        UI.localScale = Vector3.one * (1 / FormatScale2 * 0.3f + 0.7f);
        UI.LookAt(MenuCameraController.m_mainCamera.transform);
	}

    /// <summary>
    /// 初始化血条
    /// </summary>
    public void Initialize()
    {
        if (m_Label == null)
        {
            // The lookups run only on the first call, and the results are cached for later resets.
            m_Label = UI.FindChild("Baoji").FindChild("ShuZi").GetComponent<TweenAlpha>();
            m_BaojiBg = UI.FindChild("Baoji").FindChild("baojiBg").gameObject;
        }
        m_Front.fillAmount = 1;

        m_BaojiBg.SetActive(false);

        //重置ALAPHTWEEN动画
        m_Label.enabled = false;
        m_Label.Reset();
        m_Label.gameObject.SetActive(false);
    }
    /// <summary>
    /// 将世界坐标转成UI界面的坐标
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    public static Vector3 WorldToUI(Vector3 point)
    {
        // Going through the same camera there and back returns roughly the input point, so the
        // result is that point with z set to 0.
        Vector3 tmp = Camera.main.WorldToScreenPoint(point);
        Vector3 tmp1 = Camera.main.ScreenToWorldPoint(tmp);
        tmp1.z = 0;
        return tmp1;
    }
    /// <summary>
    /// 血条显示系数
    /// </summary>
    /// <param name="percentage"></param>
    public void XueLiangSheZhi(float percentage)
    {
        m_Front.fillAmount = percentage;
    }

    public void ShangHaiXianShi(float damage,bool isCritial)
    {
        // A hidden bar skips both the damage display and gold spawning.
        if (m_HideUI)
        {
            return;
        }
        //播放暴击闪屏动画
        if (isCritial)
        {
            m_BaojiBg.transform.parent.localScale = new Vector3(m_baojiScale, m_baojiScale, m_baojiScale);
            m_BaojiBg.SetActive(true);
            m_time=12;
            m_isJishi = true;
            m_isBaojiDonghua = true;
        }
        else
        {
            // A normal hit stops the flash growth and shows the number at full scale. A flash
            // already running still hides when its timer ends.
            m_isBaojiDonghua = false;
            //3d文字变化
            m_BaojiBg.transform.parent.localScale = Vector3.one;
        }

        m_Label.transform.GetComponent<UILabel>().text = "-"+damage.ToString();
            m_Label.gameObject.SetActive(true);
            // Reset before enabling restarts the fade from the beginning for each hit.
            m_Label.Reset();
            m_Label.enabled = true;
    }

    public void ShengChengJinBi(int gold)
    {
        if (m_HideUI)
        {
            return;
        }
        //生成金币
        GlobalMethod.Instance.ShengChengJinBi(this.transform.localPosition, gold);
    }
}
