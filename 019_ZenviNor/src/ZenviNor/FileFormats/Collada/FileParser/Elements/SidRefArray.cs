/*
 * Holds a SIDREF array as an id, a name, a declared count and the raw text body, and implements
 * ICountedText; the text is neither split nor checked against count here.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements;

[Serializable]
[XmlType("sidref_array_type")]
public class SidRefArray : ColladaElement, ICountedText
{
	private string id;

	private string name;

	private ulong count;

	private string text;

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

	/// <summary>
	/// The whole body stays one string.
	/// </summary>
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
