/*
 * Atom container that gives image resource blocks, reports whether any are present, and can reload
 * them.
 */
using GalnoRas.Metadata.Formats.Image;

internal interface IImageResources : IAtomContainer
{
	bool HasResources();

	ImageResourceBlock[] Resources();

	void Reload();
}
