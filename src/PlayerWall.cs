/*
 * Reads one model name per level element from XML, then on Initialize swaps in the pooled model
 * under the wall and moves the wall onto the scene's locator_wall object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;

using UnityEngine;

public class PlayerWall : GameEntity
{
    public List<string> m_models = null;
	public GameEntity m_modelObject = null;

	public PlayerWall()
	{
	}
	
	public override void Initialize()
	{
		if (m_modelObject != null) { m_modelObject.SetInactive(); }
		// Uses the second model entry, so FromXML must already have read at least two level
		// elements.
		m_modelObject = ResourcePool.GetResource(m_models[1], null);
		m_modelObject.transform.parent = transform;
		m_modelObject.transform.localPosition = Vector3.zero;

        Transform tempTransform = GameObject.Find("locator_wall").transform;
        transform.position = tempTransform.position;
        transform.rotation = tempTransform.rotation;
	}

	public bool FromXML(XElement xml)
	{
	    m_models = new List<string>();
        XElement levels = XMLHelper.GetElement("levels", xml);
        IEnumerable<XElement> level_elements = XMLHelper.GetElements("level", levels);

        foreach (XElement level_element in level_elements)
        {
            // A level with no model attribute adds an empty string, which keeps list positions in
            // XML order.
            m_models.Add(XMLHelper.GetAttributeString(level_element, "model", string.Empty));
        }

        return true;
    }
}
