/*
 * A format marker that is active when toggle 80 is on in the given properties, and inactive when
 * the properties are null. Open and close markers are taken from the string table and chosen by
 * useMarkers.
 */
using System.Runtime.CompilerServices;

internal sealed class SpecialFormatHolder : FormatMarkerBase
{
	internal SpecialFormatHolder(LineBuffer buffer, IPropertyStore properties)
		: base(buffer)
	{
		hasFormat = properties != null && ParagraphStyleResolver.IsToggleOn(properties, 80);
	}

	protected override bool MatchesFormatCode(IPropertyStore properties)
	{
		if (properties != null)
		{
			return ParagraphStyleResolver.IsToggleOn(properties, 80);
		}
		return false;
	}

	[SpecialName]
	protected override string GetOpenMarker()
	{
		// Without markers, the open and close markers are read from the same string entry.
		if (!useMarkers)
		{
			return StringTable2.Lookup(-2076248476);
		}
		return StringTable2.Lookup(-2076252101);
	}

	[SpecialName]
	protected override string GetCloseMarker()
	{
		if (!useMarkers)
		{
			return StringTable2.Lookup(-2076248476);
		}
		return StringTable2.Lookup(-2076252111);
	}
}
