/*
 * Atom container that can report whether an AviHeader is present, and can get, set or load that
 * header.
 */
using GalnoRas.Metadata.Formats.Video;

internal interface AviHeaderSource : IAtomContainer
{
	bool HasHeader();

	AviHeader GetHeader();

	void SetHeader(AviHeader header);

	void LoadHeader();
}
