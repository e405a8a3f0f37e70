/*
 * Models one render step: optional layer names, one material instance, repeated extras and the
 * sid, name and camera_node attributes, all kept as read with no further processing.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements;

[Serializable]
[XmlType(AnonymousType = true)]
public class Render : ColladaElement
{
	private string[] layer;

	private InstanceMaterialRendering instanceMaterial;

	private Extra[] extra;

	private string sid;

	private string name;

	private string cameraNode;

	/// <summary>
	/// Each layer element becomes one string entry; the names are not checked against any list
	/// here.
	/// </summary>
	[XmlElement("layer", DataType = "NCName")]
	public string[] Layer
	{
		get
		{
			return layer;
		}
		set
		{
			layer = value;
		}
	}

	[XmlElement("instance_material")]
	public InstanceMaterialRendering InstanceMaterial
	{
		get
		{
			return instanceMaterial;
		}
		set
		{
			instanceMaterial = value;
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

	[XmlAttribute("sid", DataType = "NCName")]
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

	[XmlAttribute("name", DataType = "token")]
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
	/// camera_node is kept as a URI string; nothing in this class turns it into a node.
	/// </summary>
	[XmlAttribute("camera_node", DataType = "anyURI")]
	public string CameraNode
	{
		get
		{
			return cameraNode;
		}
		set
		{
			cameraNode = value;
		}
	}
}
