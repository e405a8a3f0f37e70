/*
 * Models a shells element: shared inputs with offsets, a vcount list, a p index list and a count
 * attribute. CreateNode wraps the element in a ShellElementParser. The vcount and p bodies stay
 * raw text, so this class does no number parsing.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements;

[Serializable]
[XmlType("shells_type")]
public class Shells : ColladaElement
{
	private InputLocalOffset[] input;

	private string facesCount;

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
	/// FacesCount holds the whole vcount text unsplit; for example "3 4" stays one string.
	/// </summary>
	[XmlElement("vcount")]
	public string FacesCount
	{
		get
		{
			return facesCount;
		}
		set
		{
			facesCount = value;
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
	/// count is parsed to ulong on read, and a missing attribute leaves it at 0.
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
		return new ShellElementParser(this);
	}
}
