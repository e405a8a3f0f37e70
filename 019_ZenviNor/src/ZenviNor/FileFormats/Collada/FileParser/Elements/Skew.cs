/*
 * Keeps a skew transform's sid and its numeric body as one unparsed text string.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements;

[Serializable]
[XmlType("skew_type")]
public class Skew : ColladaElement
{
	private string sid;

	private string text;

	[XmlAttribute(DataType = "NCName", AttributeName = "sid")]
	public string Sid
	{
		get
		{
			return sid;
		}
		set
		{
			sid = value;
		}
	}

	/// <summary>
	/// The numbers are not parsed here.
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
