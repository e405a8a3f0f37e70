/*
 * Maps LineJoinType values to text and back. Both directions use the same StringTable entry for
 * each join kind, so formatting a value and parsing the result gives the original value. Unmatched
 * input throws PsdImageArgumentException in both directions.
 */
using System;
using System.Drawing.Drawing2D;
using Aspose.PSD.CoreExceptions.ImageFormats;

using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.StrokeResources;

[InternalMarker]
internal static class LineJoinConverter
{
	#region Methods

	internal static LineJoinType ParseLineJoinType(string text)
	{
		// Uses case-sensitive string equality, checked in the order bevel, round, miter.
		if (text == StringTable.DecodeString(2109653830))
		{
			return LineJoinType.BevelJoin;
		}

		if (text == StringTable.DecodeString(2109653885))
		{
			return LineJoinType.RoundJoin;
		}

		if (text == StringTable.DecodeString(2109653656))
		{
			return LineJoinType.MiterJoin;
		}

		// Any text that matches none of the three entries ends up here.
		throw new PsdImageArgumentException(StringTable.DecodeString(2109653687));
	}

	[InternalMarker]
	internal static String FormatLineJoinType(LineJoinType value)
	{
		String text;
		switch (value)
		{
			// Any value other than the three named kinds, such as an integer cast to the enum,
			// throws here.
			default:
			{
				throw new PsdImageArgumentException(StringTable.DecodeString(2109653687));
			}
			case LineJoinType.MiterJoin:
			text = StringTable.DecodeString(2109653656);
			break;
			case LineJoinType.RoundJoin:
			text = StringTable.DecodeString(2109653885);
			break;
			case LineJoinType.BevelJoin:
			text = StringTable.DecodeString(2109653830);
			break;
		}
		return text;
	}

	#endregion
}
