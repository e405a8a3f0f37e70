/*
 * A style node that owns its own GraphicsPath, created empty by each constructor and returned by
 * GetPath. Every constructor also adds the same two default style entries. The overloads set tag,
 * parent and attributes, and the four-argument form also sets a title.
 */
using System.Collections;
using System.Drawing.Drawing2D;

internal sealed class PathedShape : ElementNode6
{
	private GraphicsPath path;

	public override GraphicsPath GetPath()
	{
		return path;
	}

	public PathedShape()
	{
		AddDefaultStyles();
		path = new GraphicsPath();
	}

	public PathedShape(string absPath, Hashtable props, ElementNode6 style)
	{
		SetTag(absPath);
		SetParent(style);
		SetAttributes(props);
		path = new GraphicsPath();
		AddDefaultStyles();
	}

	public PathedShape(string fileName, string returnType, Hashtable props, ElementNode6 style)
	{
		SetTitle(returnType);
		SetTag(fileName);
		SetParent(style);
		SetAttributes(props);
		path = new GraphicsPath();
		AddDefaultStyles();
	}

	private void AddDefaultStyles()
	{
		GetStyles().Add(StringPool.Lookup(-187886137), StringPool.Lookup(-187721598));
		GetStyles().Add(StringPool.Lookup(-187830158), StringPool.Lookup(-187721598));
	}
}
