/*
 * Models a surface as one shape child, picked by element name from cone, cylinder, nurbs_surface,
 * plane, sphere, swept_surface and torus, plus orient and origin. Building a node hands off to
 * that shape: its BindOrigin receives this surface's orient list and origin. When there is no
 * usable shape, the result of the base CreateBase is used.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements;

[Serializable]
[XmlType("surface_type")]
public class Surface : ColladaElement
{
	private object item;

	private Orient[] orient;

	private Origin origin;

	private string sid;

	private string name;

	[XmlElement("cone", typeof(Cone))]
	[XmlElement("cylinder", typeof(Cylinder))]
	[XmlElement("nurbs_surface", typeof(NurbsSurface))]
	[XmlElement("plane", typeof(Plane))]
	[XmlElement("sphere", typeof(Sphere))]
	[XmlElement("swept_surface", typeof(SweptSurface))]
	[XmlElement("torus", typeof(Torus))]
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

	[XmlElement("orient")]
	public Orient[] Orient
	{
		get
		{
			return orient;
		}
		set
		{
			orient = value;
		}
	}

	[XmlElement("origin")]
	public Origin Origin
	{
		get
		{
			return origin;
		}
		set
		{
			origin = value;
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
	/// For example, a surface whose child is sphere calls BindOrigin on that Sphere; an Item that
	/// is null or is not a ColladaElement falls back to CreateBase.
	/// </summary>
	internal override ElementHolder CreateNode()
	{
		ColladaElement element = default;
		ColladaElement itemElement = item as ColladaElement;
		if (itemElement != null)
		{
			element = itemElement;
		}

		if (element == null)
		{
			return base.CreateBase();
		}

		return element.BindOrigin(Orient, Origin);
	}
}
