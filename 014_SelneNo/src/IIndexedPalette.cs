/*
 * Palette exposing raw entry bytes and their count, plus a transparent entry described by index,
 * presence flag and Color from the SelneNo namespace.
 */
using SelneNo;

internal interface IIndexedPalette : IColorPalette
{
	short TransparentIndex { get; }

	bool HasTransparentColor { get; }

	Color TransparentColor { get; }

	byte[] RawEntries { get; }

	int RawEntriesCount { get; }
}
