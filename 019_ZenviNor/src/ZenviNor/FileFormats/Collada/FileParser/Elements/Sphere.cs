/*
 * Models a sphere by its radius element and extras, and becomes an ObjectFactory4 holder when a
 * node is built.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements;

[Serializable]
[XmlType("sphere_type")]
public class Sphere : ColladaElement
{
	private double radius;

	private Extra[] extra;

	/// <summary>
	/// radius is parsed as a double; a missing element leaves 0.
	/// </summary>
	[XmlElement("radius")]
	public double Radius
	{
		get
		{
			return radius;
		}
		set
		{
			radius = value;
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

	internal override ElementHolder CreateNode()
	{
		return new ObjectFactory4(this);
	}
}
