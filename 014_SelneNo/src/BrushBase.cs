/*
 * Base for serializable brush holders that records which brush kind a subclass is and builds a
 * debug string for it. The kind is fixed at construction. ToString switches on it and casts to the
 * matching subclass to read that subclass's parts.
 */
using Aspose.Drawing;

[Configuration(FormatKind.Serializable)]
internal class BrushBase
{
	[Serialized]
	private readonly DrBrushType brushType;

	[DefaultConstructor]
	protected BrushBase(DrBrushType brushType)
	{
		this.brushType = brushType;
	}

	/// <summary>
	/// Returns a solid holder built from ArgbColor.Color00000000.
	/// </summary>
	public static BrushBase CreateDefault()
	{
		return new SolidBrushHolder(ArgbColor.Color00000000);
	}

	public DrBrushType GetBrushType()
	{
		return brushType;
	}

	/// <summary>
	/// If the object's runtime type doesn't match its recorded kind, the result stays empty. A kind
	/// outside the five handled cases throws ArgumentOutOfRangeException.
	/// </summary>
	public override string ToString()
	{
		string result = string.Empty;
		switch (GetBrushType())
		{
		case DrBrushType.Solid:
		{
			SolidBrushHolder solid = this as SolidBrushHolder;
			if (solid != null)
			{
				result = string.Format(StringTable.GetString(1523014913), solid.GetBrush());
			}
			break;
		}
		case DrBrushType.Hatch:
		{
			HatchBrush2 hatch = this as HatchBrush2;
			if (hatch != null)
			{
				result = string.Format(StringTable.GetString(1523015136), hatch.GetBackBrush(), hatch.GetForeBrush(), hatch.GetHatchStyle());
			}
			break;
		}
		case DrBrushType.Texture:
			if (this is ImageTextureBrush)
			{
				result = string.Format(StringTable.GetString(1523015071));
			}
			break;
		case DrBrushType.LinearGradient:
		{
			LinearGradientBrush2 linear = this as LinearGradientBrush2;
			if (linear != null)
			{
				result = string.Format(StringTable.GetString(1523015050), linear.GetStartColor(), linear.GetStartPoint(), linear.GetEndColor(), linear.GetEndPoint());
			}
			break;
		}
		case DrBrushType.PathGradient:
		{
			PathGradientBrush2 pathGradient = this as PathGradientBrush2;
			if (pathGradient != null)
			{
				result = string.Format(StringTable.GetString(1523014675), pathGradient.dqsy, pathGradient.dqsz);
			}
			break;
		}
		default:
			throw new System.ArgumentOutOfRangeException();
		}
		return result;
	}
}
