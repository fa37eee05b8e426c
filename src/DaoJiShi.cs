/*
 * Shows a countdown on the attached NGUI UILabel. Each frame it reads one of two singleton timers,
 * picked by m_BianHao (1 or 2; any other value leaves the label untouched), and formats the whole
 * seconds as h:mm:ss.
 */
using UnityEngine;

public class DaoJiShi : MonoBehaviour
{
    private UILabel m_ShiJian;
    public int m_BianHao = 0;

    // Use this for initialization
    void Start()
    {
        //obtiene el LABEL 
        m_ShiJian = transform.GetComponent<UILabel>();
    }

    // Update is called once per frame
    void Update()
    {
        if (m_BianHao == 1)
        {                                                   //obtiene el TIMER
                    //aqui setea el texto para el uso de la variable   
            m_ShiJian.text = ShiJianZhuanHuan((int)TeShuGuan1DaoJiShi.Instance.m_Timer);
        }
        else if (m_BianHao == 2)
        {
            m_ShiJian.text = ShiJianZhuanHuan((int)TeShuGuan2DaoJiShi.Instance.m_Timer);
        }

    }
    //Convierte los segundos al formato h:mm:ss
    string ShiJianZhuanHuan(int m_TotalSecond)
    {
        // The int cast truncates, so anything under one second blanks the label; 3725 seconds
        // shows as 1:02:05.
        if (m_TotalSecond == 0)
        {
            return string.Empty;
        }
        int hour = m_TotalSecond / 3600;
        int min = m_TotalSecond % 3600 / 60;
        int second = m_TotalSecond % 60;
        return string.Format("{0}:{1}:{2}", hour.ToString(), min.ToString().PadLeft(2, '0'), second.ToString().PadLeft(2, '0'));
    }
}
