/*
 * Graphic object with two angles and a pie flag; its size comes from the inherited Width and
 * Height.
 */
using SelneNo.FileFormats.Cdr;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;
namespace SelneNo.FileFormats.Cdr.Objects;

[Configuration(FormatKind.Binary)]
public class CdrEllipse : CdrGraphicObject
{
	/// <summary>
	/// Angles are stored as given, with no range check or unit conversion here.
	/// </summary>
	private double angle1;

	private double angle2;

	private bool pie;

	[Serialized]
	public double Angle1
	{
		get
		{
			return angle1;
		}
		set
		{
			angle1 = value;
		}
	}

	[Serialized]
	public double Angle2
	{
		get
		{
			return angle2;
		}
		set
		{
			angle2 = value;
		}
	}

	[Serialized]
	public bool Pie
	{
		get
		{
			return pie;
		}
		set
		{
			pie = value;
		}
	}
}
