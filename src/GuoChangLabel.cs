/*
 * Holds tween references for showing and hiding a label, with no behaviour.
 */
using UnityEngine;

public class GuoChangLabel : MonoBehaviour
{
    public TweenPosition m_TP_Show;
    public TweenAlpha m_TA_Show;
    public TweenAlpha m_TA_Hide;
}
