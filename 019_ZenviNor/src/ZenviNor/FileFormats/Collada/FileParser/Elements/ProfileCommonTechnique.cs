/*
 * Holds one shading technique inside a common profile; the shading model is a single child whose
 * element name picks its class, and it is stored untyped in Item.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements;

[Serializable]
[XmlType(AnonymousType = true)]
public class ProfileCommonTechnique : ColladaElement
{
	private Asset asset;

	private object item;

	private Extra[] extra;

	private string id;

	private string sid;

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
	/// The serializer picks TechniqueBlinn, TechniqueConstant, TechniqueLambert or TechniquePhong
	/// from the element name, so callers must type-test Item; null means none of these children was
	/// present.
	/// </summary>
	[XmlElement("blinn", typeof(TechniqueBlinn))]
	[XmlElement("constant", typeof(TechniqueConstant))]
	[XmlElement("lambert", typeof(TechniqueLambert))]
	[XmlElement("phong", typeof(TechniquePhong))]
	public object Item
	{
		get
		{
			return item;
		}
		set
		{
			item = value;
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
}
