/*
 * Picks a text style stepper by number. TryStep accepts only the value of GetIndex, which is 6
 * here. It then walks a fixed list of sixteen concrete styles and returns the first whose GetCode,
 * truncated to int, equals the given value truncated the same way. CreateDefault supplies
 * RegularTextStyle, and subclasses supply CreateUnit.
 */
using System.Collections;
using System.Collections.Generic;
using ZenviNor.Exceptions;
using ZenviNor.Internal.Serialization;
using ZenviNor.FileFormats.Dwg;
using ZenviNor.FileFormats.Wmf.Core;
using ZenviNor.FileFormats.Ps.Decode;
using ZenviNor.FileFormats.Svg.Converters;
using ZenviNor.FileFormats.Jpg.Segments.JpegMarkers;
using ZenviNor.FileFormats.Wmf.Schema;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Svg.CssStyle;
using ZenviNor.Internal.Dwf;
using ZenviNor.FileFormats.Dwg.Objects.DataTypes;
using ZenviNor.Internal.Ionic.Zlib;
using ZenviNor.FileFormats.Dwg.DwgObjects.ExtendedData;
using ZenviNor.CADApp;
using ZenviNor.FileFormats.Dwg;
using ZenviNor.CoreExceptions;
using ZenviNor.PngJpegMultilayer;
using ZenviNor.Extensions;
using Point = ZenviNor.NonSerializableTypes.Point;
using ZenviNor.FileFormats.Cgm.Generators.ImageGenerator;

internal abstract class CommandFactoryBase : StepperBase
{
    internal abstract FontStyle3 CreateUnit();

    [System.Runtime.CompilerServices.SpecialName]
	internal override int GetIndex()
	{
		return 6;
	}

	/// <summary>
	/// A fresh list of new instances is built on each call, so a returned style is never handed to
	/// another caller. The list order decides which entry wins when two codes truncate to the same
	/// int.
	/// </summary>
	private static System.Collections.Generic.IEnumerable<CommandFactoryBase> GetVariants()
	{
		return new System.Collections.Generic.List<CommandFactoryBase> 
		{
			new BoldThicknessStyle(),
			new BoldSpacingStyle(),
			new DefaultStyle(),
			new RegularMode(),
			new BoldFontStyle(),
			new TypedEntityF(),
			new TypedEntityG(),
			new BoldTextStyle(),
			new ItalicStyle2(),
			new RegularTextStyle(),
			new PltScaleSettings(),
			new RegularFontStyle(),
			new DefaultTextStyle2(),
			new ItalicStyle(),
			new BoldTextStyle2(),
			new ItalicTextStyle()
		};
	}

	internal static CommandFactoryBase CreateDefault()
	{
		return new RegularTextStyle();
	}
    internal override bool TryStep(int a, double b, out StepperBase c)
    {
        c = null;
        if (a != GetIndex())
        {
            return false;
        }
        foreach (CommandFactoryBase d in GetVariants())
        {
            // Both sides are cast to int, so 2.9 and 2.1 both match a style whose code is 2.
            if ((int)b != (int)d.GetCode())
            {
                continue;
            }
            c = d;
            return true;
        }
        return false;
    }
}
