/*
 * Base type for brush descriptions that stores only the fill kind, serialized to JSON by opt-in;
 * subclasses carry the colors, points and styles. ToString uses the stored kind to pick a subclass
 * and formats that subclass's values with a decoded format string.
 */
using System;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal class BrushDescriptor
{
	[JsonProperty]
	private readonly FillType brushType;

	[JsonConstructor]
	protected BrushDescriptor(FillType brushType)
	{
		this.brushType = brushType;
	}

	/// <summary>
	/// The default is a solid fill with a transparent color.
	/// </summary>
	public static BrushDescriptor CreateDefault()
	{
		return new SolidFill(ArgbColor.Transparent);
	}

	public FillType GetBrushType()
	{
		return brushType;
	}

	public override string ToString()
	{
		string text = string.Empty;
		// If the stored kind and the runtime subclass disagree, the cast yields null and the
		// result stays empty; an unrecognized kind throws ArgumentOutOfRangeException.
		switch (GetBrushType())
		{
		case FillType.Solid:
		{
			SolidFill solidFill = this as SolidFill;
			if (solidFill != null)
			{
				text = string.Format(StringDecoder.DecodeString(312607228), solidFill.GetColor());
			}
			break;
		}
		case FillType.Hatch:
		{
			HatchPattern hatchPattern = this as HatchPattern;
			if (hatchPattern != null)
			{
				text = string.Format(StringDecoder.DecodeString(312607133), hatchPattern.GetBackgroundColor(), hatchPattern.GetForegroundColor(), hatchPattern.GetHatchStyle());
			}
			break;
		}
		case FillType.Texture:
			if (this is TextureBrushModel)
			{
				// Texture brushes format no values, only the decoded string.
				text = string.Format(StringDecoder.DecodeString(312607078));
			}
			break;
		case FillType.LinearGradient:
		{
			LinearGradientFill linearGradientFill = this as LinearGradientFill;
			if (linearGradientFill != null)
			{
				text = string.Format(StringDecoder.DecodeString(312607091), linearGradientFill.GetStartColor(), linearGradientFill.GetStartPoint(), linearGradientFill.GetEndColor(), linearGradientFill.GetEndPoint());
			}
			break;
		}
		case FillType.PathGradient:
		{
			PathGradientBrushData pathGradient = this as PathGradientBrushData;
			if (pathGradient != null)
			{
				text = string.Format(StringDecoder.DecodeString(312606954), pathGradient.CenterColor, pathGradient.CenterPoint);
			}
			break;
		}
		default:
			throw new ArgumentOutOfRangeException();
		}
		return text;
	}
}
