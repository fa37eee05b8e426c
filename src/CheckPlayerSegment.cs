/*
 * Loads marketing segments from an XML resource and tests the current player against each one.
 * SegmentsManager.Awake creates the dictionary, and Init must follow to fill it from the
 * segments/segment nodes. CheckPlayerSegment then rewrites PlayerData's segment list and count
 * with the id of every segment whose thresholds the player meets. Each Segment parses its
 * thresholds once and reads live PlayerData values on every check.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

public class Segment
{   //Todos estos son los atributos que escriben en los XML 
    private string m_id;
    private int m_minPurchaseCount;
    private float m_minPurchaseTotalSum;
    private int m_minSeniority;
    private float m_minAverageSessionDuration;
    private int m_minTimeSinceLastSession;
    private int m_maxTimeSinceLastSession;
    private string[] m_itemsBoughtIdsAndroid;
    private string[] m_itemsBoughtIdsIOS;

    public Segment(XElement node)
    {
        FromXml(node);
    }
    public void FromXml(XElement node)
    {
        m_id = XMLHelper.GetAttributeString(node, "id", string.Empty);

        m_minPurchaseCount = XMLHelper.GetAttributeInt(node, "min_purchase_count", 0);
        
        // Read through the integer getter and then widened to float.
        m_minPurchaseTotalSum = XMLHelper.GetAttributeInt(node, "min_purchase_total_sum", 0); //suma total mínima de compras
        m_minSeniority = XMLHelper.GetAttributeInt(node, "min_seniority", 0); //antigüedad mínima en días desde la instalación
        m_minAverageSessionDuration = XMLHelper.GetAttributeFloat(node, "min_average_session_time", 0f); //duración promedio mínima de sesión
        //rango de días desde la última sesión, separado con el signo(-)
        string[] rangeEnds = XMLHelper.GetAttributeString(node, "time_from_last_session_range", "0-" + int.MaxValue).Split('-');
        // The range must be written as two integers joined by a dash, so "3-30" gives 3 and 30.
        // Without a dash, Split returns a single element and reading rangeEnds[1] throws. A segment
        // without the attribute takes any time since the last session.
        m_minTimeSinceLastSession = Convert.ToInt32(rangeEnds[0]);            //Aqui se convierte el minimo a integer
        m_maxTimeSinceLastSession = Convert.ToInt32(rangeEnds[1]);            //aqui se convierte el máximo a integer
        
        // An empty attribute splits into one empty string, not an empty array.
        m_itemsBoughtIdsAndroid = XMLHelper.GetAttributeString(node, "item_bought_ids_android", string.Empty).Split(',');		//comas 
        m_itemsBoughtIdsIOS = XMLHelper.GetAttributeString(node, "item_bought_ids_ios", string.Empty).Split(',');         //comas
    }

    //Verifica si el jugador pertenece al segmento
    public bool CheckSegment()
    {
        // Every threshold must pass, and the first failure returns false. Day counts come from
        // TimeSpan.Days, which keeps whole days only: an install 2.9 days old counts as 2 and
        // fails a min_seniority of 3.
        if (PlayerData.m_realMoneyPurchasesCount < m_minPurchaseCount)                 //comparación directa
        {
            return false;
        }
        if (PlayerData.m_realMoneyPurchasesAmount < m_minPurchaseTotalSum)             //comparacion directa
        {
            return false;
        }

        //días desde la instalación frente a la antigüedad mínima
        if (DateTime.Now.Subtract(DateTime.Parse(PlayerData.m_installDate)).Days < m_minSeniority)
        {
            return false;
        }
        if (PlayerData.m_averageSessionDuration < m_minAverageSessionDuration)     		//comparacion directa
        {
            return false;
        }
        // Both range ends are inclusive: with 3-30, players last seen 3 or 30 whole days ago pass,
        // and 31 fails.
        int daysSinceLastSession = DateTime.Now.Subtract(DateTime.Parse(PlayerData.m_lastOpeningDate)).Days; //días desde la última sesión
        if (daysSinceLastSession < m_minTimeSinceLastSession || daysSinceLastSession > m_maxTimeSinceLastSession)
        {
            return false;
        }
        return true;
    }
    //Devuelve el ID encapsulado, lo usa en SegmentsManager
    public string id
    
    {
        get
        {
            return m_id;
        }
    }
}

public class SegmentsManager : MonoBehaviour
{
    private Dictionary<string, Segment> m_segments;
	
	public SegmentsManager(){}
	
    public void Awake()
    {
        // Init reads this dictionary, so Awake must run before it.
        m_segments = new Dictionary<string, Segment>();         //Guarda los segmentos en el Diccionario
    }

    public void Init()
    {				//Path estatico relativo
        XDocument xdocument = XMLHelper.LoadResource("ZenmeRix/Player/Segmentation");
        IEnumerable<XElement> elements = XMLHelper.GetElements("segments/segment", xdocument);
        foreach (XElement segmentNode in elements)
        {
            Segment segment = new Segment(segmentNode);
            // Dictionary.Add throws on a repeated key, so segment ids must be unique and Init must
            // run only once after Awake.
            m_segments.Add(segment.id, segment);        //**añade el ID al diccionario**
        }
    }
    public void CheckPlayerSegment()			//Metodo principal SegmentManager interno
    {				//borra los Ids
         // Clearing first keeps segments matched on an earlier check from lingering, and the count
         // stays equal to the list length.
         PlayerData.m_playerSegment.Clear();
        PlayerData.m_playerSegmentsCount = 0;

		//Recuerda que están guardados en un diccionario
        foreach (KeyValuePair<string, Segment> entry in m_segments)            //rellena la lista de Ids y suma el CONTADOR
        {
            if (entry.Value.CheckSegment())           //está en Segment.CheckSegment
            {
                PlayerData.m_playerSegment.Add(entry.Key);
                PlayerData.m_playerSegmentsCount++;     //INCREMENTA CONTADOR
            }
        }
    }
}
