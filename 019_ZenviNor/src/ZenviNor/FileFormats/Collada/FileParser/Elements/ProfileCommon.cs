/*
 * Models a common profile: an optional asset, one technique child, repeated extra children and an
 * id attribute; the shading data itself sits in the nested ProfileCommonTechnique.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements;

[Serializable]
[XmlType("profile_common_type")]
public class ProfileCommon : ColladaElement
{
	private Asset asset;

	private ProfileCommonTechnique technique;

	private Extra[] extra;

	private string id;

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
	/// Only one technique element is kept, so the profile carries a single shading model.
	/// </summary>
	[XmlElement("technique")]
	public ProfileCommonTechnique Technique
	{
		get
		{
			return technique;
		}
		set
		{
			technique = value;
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
}
