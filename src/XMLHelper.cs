/*
 * Reads the game's XML data files (Unity TextAssets under Resources) and their values. A path given
 * with a document begins with the root element's name ("battles/battle"); a path given with an
 * element is relative to its children ("grid/sizex"). Missing elements, attributes or children give
 * the default.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

public static class XMLHelper
{
	/// <summary>
	/// Returns null when no TextAsset exists at the path; text that is not well-formed XML makes
	/// XDocument.Parse throw instead.
	/// </summary>
	public static XDocument LoadResource(string resourcePath)
	{
		TextAsset asset = Resources.Load(resourcePath, typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			return null;
		}
		return XDocument.Parse(asset.text);
	}

	public static XElement GetElement(string path, XContainer node)
	{
		return GetElements(path, node).FirstOrDefault();
	}

	/// <summary>
	/// Splits the path and starts from a one-item set, then replaces the set at each name with all
	/// children of that name, so two matching parents with three matching children between them
	/// give three results, in document order.
	/// </summary>
	public static IEnumerable<XElement> GetElements(string path, XContainer node)
	{
		IEnumerable<XElement> found;
		string[] names = path.Split('/');
		int first = 0;
		if (node is XDocument)
		{
			XElement root = ((XDocument)node).Root;
			// If the root's name differs from the first name, the set is empty and nothing below
			// it is searched.
			found = (root != null && root.Name.LocalName == names[0]) ? new XElement[] { root } : new XElement[0];
			first = 1;
		}
		else if (node is XElement)
		{
			// For an element, the first name is already matched against its children, never
			// against the element itself.
			found = new XElement[] { (XElement)node };
		}
		else
		{
			return new XElement[0];
		}
		for (int i = first; i < names.Length; i++)
		{
			string name = names[i];
			found = found.SelectMany(e => e.Elements(name));
		}
		// ToList runs the chained SelectMany calls once, so the caller gets a fixed list.
		return found.ToList();
	}

	public static string GetAttributeString(this XElement element, string name, string defaultValue = null)
	{
		XAttribute attribute = (element != null) ? element.Attribute(name) : null;
		return (attribute != null) ? attribute.Value : defaultValue;
	}

	public static int GetAttributeInt(this XElement element, string name, int defaultValue = 0)
	{
		int value;
		// Text that is missing, not an integer, or out of int range gives the default; "12.5"
		// gives the default too.
		return int.TryParse(GetAttributeString(element, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public static float GetAttributeFloat(this XElement element, string name, float defaultValue = 0f)
	{
		return ParseFloat(GetAttributeString(element, name), defaultValue);
	}

	public static bool GetAttributeBool(XElement element, string name, bool defaultValue = false)
	{
		return ParseBool(GetAttributeString(element, name), defaultValue);
	}

	public static string GetChildString(XElement element, string childName, string defaultValue = null)
	{
		// Element returns the first child of that name, and Value joins all of that child's text.
		XElement child = (element != null) ? element.Element(childName) : null;
		return (child != null) ? child.Value : defaultValue;
	}

	public static int GetChildInt(XElement element, string childName, int defaultValue = 0)
	{
		int value;
		return int.TryParse(GetChildString(element, childName), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	public static float GetChildFloat(XElement element, string childName, float defaultValue = 0f)
	{
		return ParseFloat(GetChildString(element, childName), defaultValue);
	}

	private static float ParseFloat(string text, float defaultValue)
	{
		float value;
		// With the invariant culture "." is always the decimal mark, and an exponent such as "1e3"
		// reads as 1000.
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
	}

	private static bool ParseBool(string text, bool defaultValue)
	{
		bool value;
		// bool.TryParse accepts "true" or "false" in any case, but "1" or "yes" give the default.
		return bool.TryParse(text, out value) ? value : defaultValue;
	}
}
