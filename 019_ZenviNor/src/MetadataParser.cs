/*
 * Turns markup text into a DrawingState7 tree of ConfigNode2 nodes under a fixed root. A stack of
 * open elements makes each element, text, whitespace or CDATA node a numbered child of the
 * innermost open element. One attribute per element is parsed by ParseMetadata into key/value
 * pairs rather than stored as is. Lenient mode returns whatever was built when parsing fails;
 * strict mode rethrows.
 */
using ZenviNor.FileFormats.Cad;
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;

internal static class MetadataParser
{
	/// <summary>
	/// Splits on four entry separators, then each entry on a key/value separator; entries with
	/// fewer than two parts are skipped, and parts after the second are dropped. A later key
	/// replaces an earlier or existing one: values 1 then 2 for the same key leave 2.
	/// </summary>
	public static void ParseMetadata(Hashtable a, string b)
	{
		string s = string.Empty;
		string[] array = b.Split(new string[4]
		{
			ResourceStrings2.GetString(-923309886),
			ResourceStrings2.GetString(-923330462),
			ResourceStrings2.GetString(-923330412),
			ResourceStrings2.GetString(-923330448)
		}, System.StringSplitOptions.RemoveEmptyEntries);
		foreach (string obj in array)
		{
			string[] array2 = obj.Split(new string[1] { ResourceStrings2.GetString(-923330392) }, System.StringSplitOptions.RemoveEmptyEntries);
			if (array2.Length >= 2)
			{
				s = array2[0].Trim();
				string text = array2[1].Trim();
				if (a.ContainsKey(s))
				{
					a.Remove(s);
				}
				a.Add(s, text);
			}
		}
	}

	public static DrawingState7 ParseXml(string a)
	{
		return ParseXml(a, false);
	}

	public static DrawingState7 ParseXml(string a, bool b)
	{
		XmlTextReader xmlTextReader = null;
		Stack stack = null;
		Hashtable hashtable = null;
		int num = 0;
		string text = null;
		ConfigNode2 parent = null;
		DrawingState7 state = new DrawingState7();
		if (!a.Contains(ResourceStrings2.GetString(-922973415)))
		{
			return state;
		}
		// This token is renamed before parsing and mapped back to its original key when collected
		// as an attribute below.
		a = a.Replace(ResourceStrings2.GetString(-922769265), ResourceStrings2.GetString(-922972946));
		try
		{
			parent = new ConfigNode2(ResourceStrings2.GetString(-923337632), new Hashtable(), null);
			state.Geometry = parent;
			a = a.Substring(a.IndexOf(ResourceStrings2.GetString(-922973415)), a.Length - a.IndexOf(ResourceStrings2.GetString(-922973415)));
			xmlTextReader = new XmlTextReader(new StringReader(a));
			xmlTextReader.ProhibitDtd = true;
			stack = new Stack();
			stack.Push(parent);
			while (xmlTextReader.Read())
			{
				hashtable = new Hashtable();
				if (xmlTextReader.HasAttributes)
				{
					text = string.Empty;
					for (num = 0; num < xmlTextReader.AttributeCount; num++)
					{
						xmlTextReader.MoveToAttribute(num);
						if (xmlTextReader.Name == ResourceStrings2.GetString(-922972946))
						{
							hashtable.Add(ResourceStrings2.GetString(-922769265), xmlTextReader.Value);
						}
						else if (xmlTextReader.Name == ResourceStrings2.GetString(-922773691))
						{
							text = xmlTextReader.GetAttribute(ResourceStrings2.GetString(-922773691));
						}
						else
						{
							hashtable.Add(xmlTextReader.Name, xmlTextReader.Value);
						}
					}
					if (!string.IsNullOrEmpty(text))
					{
						// Runs after all other attributes are added, so metadata keys win over
						// same-named attributes.
						ParseMetadata(hashtable, text);
					}
					// Returns the reader from its last attribute to the element so the checks
					// below see the node itself.
					xmlTextReader.MoveToElement();
				}
				if (xmlTextReader.NodeType == XmlNodeType.Text || xmlTextReader.NodeType == XmlNodeType.Whitespace || xmlTextReader.NodeType == XmlNodeType.CDATA)
				{
					ConfigNode2 textNode = new ConfigNode2(ResourceStrings2.GetString(-922770644), hashtable, (ConfigNode2)stack.Peek(), ((ConfigNode2)stack.Peek()).GetChildren().Count);
					textNode.SetSuffix(xmlTextReader.Value);
					if (xmlTextReader.Name != null && !xmlTextReader.Name.Equals(ResourceStrings2.GetString(-923696785)) && stack.Peek() != null)
					{
						((ConfigNode2)stack.Peek()).GetChildren().Add(((ConfigNode2)stack.Peek()).GetChildren().Count, textNode);
					}
				}
				if (xmlTextReader.NodeType == XmlNodeType.Element)
				{
					ConfigNode2 node;
					if (xmlTextReader.Name == ResourceStrings2.GetString(-923512369))
					{
						node = new KeywordSettings(xmlTextReader.LocalName, xmlTextReader.Name, hashtable, (ConfigNode2)stack.Peek());
					}
					else
					{
						// The child key is the parent's current child count, so children are
						// numbered 0, 1, 2 in document order.
						node = new ConfigNode2(xmlTextReader.LocalName, xmlTextReader.Name, hashtable, (ConfigNode2)stack.Peek(), ((ConfigNode2)stack.Peek()).GetChildren().Count);
					}
					if (node.GetName().ToLower() == ResourceStrings2.GetString(-923696785))
					{
						foreach (DictionaryEntry item in node.GetAttributes())
						{
							string key = item.Key.ToString();
							if (!(key == ResourceStrings2.GetString(-923396443)) && !(key == ResourceStrings2.GetString(-922972930)))
							{
								continue;
							}
							string value = node.GetAttributes()[key].ToString();
							// Only in strict mode does a value other than the expected one throw;
							// in either mode each such element increments the layer counter.
							if (value != ResourceStrings2.GetString(-922972978) && b)
							{
								throw new InvalidDrawingException(string.Format(ResourceStrings2.GetString(-922973011), key, value));
							}
						}
						state.SetLayer(state.GetLayer() + 1);
					}
					((ConfigNode2)stack.Peek()).GetChildren().Add(((ConfigNode2)stack.Peek()).GetChildren().Count, node);
					if (!xmlTextReader.IsEmptyElement)
					{
						// Empty elements are added but never pushed, since no end tag will pop
						// them.
						stack.Push(node);
					}
				}
				// Pops only when the end tag matches the open node's name or location; otherwise
				// the stack is left as is.
				if (xmlTextReader.NodeType == XmlNodeType.EndElement && (xmlTextReader.Name == ((ConfigNode2)stack.Peek()).GetName() || xmlTextReader.Name == ((ConfigNode2)stack.Peek()).GetLocation()))
				{
					stack.Pop();
				}
			}
			return state;
		}
		catch (Exception)
		{
			if (b)
			{
				throw;
			}
			return state;
		}
	}
}
