/*
 * Dictionary item for a fill, made up of a fill type, two colors, a gradient and an image fill,
 * all kept as plain stored values.
 */
using SelneNo.FileFormats.Cdr;
using SelneNo.FileFormats.Cdr.Enum;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;
namespace SelneNo.FileFormats.Cdr.Objects;

[Configuration(FormatKind.Binary)]
public class CdrFill : CdrDictionaryItem
{
	private CdrFillType fillType;

	private CdrColor color1;

	private CdrColor color2;

	private CdrGradient gradient;

	private CdrImageFill imageFill;

	[Serialized]
	public CdrFillType FillType
	{
		get
		{
			return fillType;
		}
		set
		{
			fillType = value;
		}
	}

	[Serialized]
	public CdrColor Color1
	{
		get
		{
			return color1;
		}
		set
		{
			color1 = value;
		}
	}

	[Serialized]
	public CdrColor Color2
	{
		get
		{
			return color2;
		}
		set
		{
			color2 = value;
		}
	}

	[Serialized]
	public CdrGradient Gradient
	{
		get
		{
			return gradient;
		}
		set
		{
			gradient = value;
		}
	}

	[Serialized]
	public CdrImageFill ImageFill
	{
		get
		{
			return imageFill;
		}
		set
		{
			imageFill = value;
		}
	}

	/// <summary>
	/// Overrides ReleaseManagedResources without calling the base version. It only nulls Gradient
	/// and ImageFill, so those objects are no longer referenced from here, and it leaves the two
	/// colors and the fill type in place.
	/// </summary>
	protected override void ReleaseManagedResources()
	{
		Gradient = null;
		ImageFill = null;
	}
}
