/*
 * Models a spline: its data sources, one control_vertices element, extras and a closed flag;
 * CreateNode wraps it in a MaterialBindingHolder.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements;

[Serializable]
[XmlType("spline_type")]
public class Spline : ColladaElement
{
	private Source[] source;

	private ControlVertices controlVertices;

	private Extra[] extra;

	private bool closed = false;

	[XmlElement("source")]
	public Source[] Source
	{
		get
		{
			return source;
		}
		set
		{
			source = value;
		}
	}

	[XmlElement("control_vertices")]
	public ControlVertices ControlVertices
	{
		get
		{
			return controlVertices;
		}
		set
		{
			controlVertices = value;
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

	/// <summary>
	/// DefaultValue(false) makes XmlSerializer leave out closed when it is false, and a missing
	/// attribute reads as false because the field starts false.
	/// </summary>
	[XmlAttribute("closed")]
	[DefaultValue(false)]
	public bool Closed
	{
		get
		{
			return closed;
		}
		set
		{
			closed = value;
		}
	}

	internal override ElementHolder CreateNode()
	{
		return new MaterialBindingHolder(this);
	}
}
