/*
 * Plain XML-serialization model for a bridge profile: an optional asset, repeated extra children,
 * and the id, platform and url attributes, all kept as read.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements;

[Serializable]
[XmlType("profile_bridge_type")]
public class ProfileBridge : ColladaElement
{
	private Asset asset;

	private Extra[] extra;

	private string id;

	private string platform;

	private string url;

	[XmlElement("asset")]
	public Asset Asset
	{
		get
		{
			return asset;
		}
		set
		{
			asset = value;
		}
	}

	/// <summary>
	/// Each extra child becomes one array entry, with no wrapper element around them.
	/// </summary>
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

	[XmlAttribute(DataType = "NCName", AttributeName = "platform")]
	public string Platform
	{
		get
		{
			return platform;
		}
		set
		{
			platform = value;
		}
	}

	/// <summary>
	/// The url is stored as text only; nothing in this class resolves or fetches it.
	/// </summary>
	[XmlAttribute(DataType = "anyURI", AttributeName = "url")]
	public string Url
	{
		get
		{
			return url;
		}
		set
		{
			url = value;
		}
	}
}
