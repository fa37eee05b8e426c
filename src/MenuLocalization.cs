/*
 * On Start, looks up the label's text as a StringManager key and shows the result; when no string
 * exists it shows the key in brackets, e.g. "[Play]".
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class MenuLocalization : MonoBehaviour
{
    private UILabel m_label;

    public void Start()
    {
        m_label = GetComponent<UILabel>();

        if( m_label && m_label.text != string.Empty )
        {
            string label = StringManager.Instance.GetString(m_label.text);
            m_label.text = label == null ? string.Format("[{0}]", m_label.text) : label;
        }
    }
}
