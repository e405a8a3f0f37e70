/*
 * Maps an element with one "p" child and any number of "h" children; each "h" becomes one string
 * entry, and none of the text is parsed here.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements;

[Serializable]
[XmlType(AnonymousType = true)]
public class PrimitivesWithHoles : ColladaElement
{
	private Primitives primitives;

	private string[] holes;

	[XmlElement("p")]
	public Primitives Primitives
	{
		get
		{
			return primitives;
		}
		set
		{
			primitives = value;
		}
	}

	[XmlElement("h")]
	public string[] Holes
	{
		get
		{
			return holes;
		}
		set
		{
			holes = value;
		}
	}
}
