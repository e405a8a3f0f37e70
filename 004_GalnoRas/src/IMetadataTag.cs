/*
 * Atom container with a metadata type and a presence check, which can read, replace or remove a
 * lyrics tag.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Audio;

internal interface IMetadataTag : IAtomContainer
{
	MetadataType MetadataType();

	bool IsPresent();

	LyricsTag Lyrics();

	void SetLyrics(LyricsTag lyrics);

	void RemoveLyrics();
}
