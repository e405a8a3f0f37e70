/*
 * Abstract base for drawable objects, extended here by curves, ellipses and artistic text. It
 * gives each of them a width and height as doubles, a float rectangle of bounds in pixels and a
 * short clip id.
 */
using SelneNo;
using SelneNo.FileFormats.Cdr;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;
namespace SelneNo.FileFormats.Cdr.Objects;

[Configuration(FormatKind.Binary)]
public abstract class CdrGraphicObject : CdrObject
{
	private double width;

	private double height;

	private RectangleF boundsInPixels;

	private short clipId;

	[Serialized]
	public double Width
	{
		get
		{
			return width;
		}
		set
		{
			width = value;
		}
	}

	[Serialized]
	public double Height
	{
		get
		{
			return height;
		}
		set
		{
			height = value;
		}
	}

	[Serialized]
	public RectangleF BoundsInPixels
	{
		get
		{
			return boundsInPixels;
		}
		set
		{
			boundsInPixels = value;
		}
	}

	[Serialized]
	public short ClipId
	{
		get
		{
			return clipId;
		}
		set
		{
			clipId = value;
		}
	}

	/// <summary>
	/// Protected, so only subclasses can construct it.
	/// </summary>
	protected CdrGraphicObject()
	{
	}
}
