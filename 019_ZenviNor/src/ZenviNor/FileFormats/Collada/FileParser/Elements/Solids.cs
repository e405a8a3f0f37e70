/*
 * Models a solids element with shared offset inputs, a vcount list held in ShellCount, a p index
 * list and a count attribute; CreateNode wraps the element in a ColladaMeshNode. Both list bodies
 * stay raw text in this class.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements;

[Serializable]
[XmlType("solids_type")]
public class Solids : ColladaElement
{
	private InputLocalOffset[] input;

	private string shellCount;

	private Primitives primitives;

	private Extra[] extra;

	private string id;

	private string name;

	private ulong count;

	[XmlElement("input")]
	public InputLocalOffset[] Input
	{
		get
		{
			return input;
		}
		set
		{
			input = value;
		}
	}

	/// <summary>
	/// ShellCount maps the same vcount element name that Shells maps to FacesCount; the text is
	/// kept whole.
	/// </summary>
	[XmlElement("vcount")]
	public string ShellCount
	{
		get
		{
			return shellCount;
		}
		set
		{
			shellCount = value;
		}
	}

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

	[XmlElement("extra")]
	public Extra[] Extra
	{
		get
		{
			return extra;
		}
		set
		{
			extra = value;
		}
	}

	[XmlAttribute(DataType = "ID", AttributeName = "id")]
	public string Id
	{
		get
		{
			return id;
		}
		set
		{
			id = value;
		}
	}

	[XmlAttribute(DataType = "token", AttributeName = "name")]
	public string Name
	{
		get
		{
			return name;
		}
		set
		{
			name = value;
		}
	}

	/// <summary>
	/// Parsed as ulong; a missing count leaves 0.
	/// </summary>
	[XmlAttribute("count")]
	public ulong Count
	{
		get
		{
			return count;
		}
		set
		{
			count = value;
		}
	}

	internal override ElementHolder CreateNode()
	{
		return new ColladaMeshNode(this);
	}
}
