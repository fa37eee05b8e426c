/*
 * Reads an experience table from XML: the endless_delta attribute of the given node, then one xp
 * value per level element under its levels child, kept in document order, with 0 for any missing
 * attribute.
 */
using System.Xml.Linq;
using System.Collections.Generic;

public class ExperienceProperties
{
	private List<int> m_levels;
	private int m_endlessFactor;

	public ExperienceProperties(XElement node)
	{
		FromXML(node);
	}

	public void FromXML(XElement node)
	{
		m_endlessFactor = XMLHelper.GetAttributeInt(node, "endless_delta", 0);

		m_levels = new List<int>();

		node = XMLHelper.GetElement("levels", node);
		var elements = XMLHelper.GetElements("level", node);
		foreach (var element in elements)
		{
			m_levels.Add(XMLHelper.GetAttributeInt(element, "xp", 0));
		}
	}

	public List<int> levels
	{
		get { return m_levels; }
	}

	public int endlessFactor
	{
		get { return m_endlessFactor; }
	}
}
