/*
 * Holds the raw text of a primitive index element as one string, bound by XML serialization and
 * not split into numbers.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements;

[Serializable]
[XmlType("p_type")]
public class Primitives : ColladaElement
{
	private string text;

	[XmlText]
	public string Text
	{
		get
		{
			return text;
		}
		set
		{
			text = value;
		}
	}
}
