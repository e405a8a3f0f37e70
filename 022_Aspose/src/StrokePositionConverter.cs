/*
 * Maps three string-table values to StrokePosition Inside, Center and Outside and back. Both
 * directions use the same keys, so a formatted value parses to the same position, and anything
 * else throws PsdImageArgumentException.
 */
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers.LayerEffects;
[InternalMarker]
internal static class StrokePositionConverter
{
	internal static StrokePosition ParseStrokePosition(string value)
	{
		// The Inside match is tested through the negated branch, and a string matching none of the
		// three falls through to the throw.
		if (!(value == StringTable.DecodeString(2109664859)))
		{
			if (value == StringTable.DecodeString(2109664884))
			{
				return StrokePosition.Center;
			}
			if (value == StringTable.DecodeString(2109664657))
			{
				return StrokePosition.Outside;
			}
		}
		else
		{
			return StrokePosition.Inside;
		}
		throw new PsdImageArgumentException(StringTable.DecodeString(2109664691));
	}

	[InternalMarker]
	internal static string FormatStrokePosition(StrokePosition stroke)
	{
		switch (stroke)
		{
		case StrokePosition.Inside:
			return StringTable.DecodeString(2109664859);
		case StrokePosition.Center:
			return StringTable.DecodeString(2109664884);
		case StrokePosition.Outside:
			return StringTable.DecodeString(2109664657);
		default:
			throw new PsdImageArgumentException(StringTable.DecodeString(2109664691));
		}
	}
}
