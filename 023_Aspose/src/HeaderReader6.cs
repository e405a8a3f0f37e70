/*
 * Reads a bounds record, then two 16-bit values for flags and index, into an ExtendedInfo that
 * replaces the caller's state.
 */
using System.IO;

internal sealed class HeaderReader6 : HeaderReaderBase
{
	public HeaderReader6() { }

	internal override bool TryReadHeader(ref ParentState r, Stream stream)
	{
		var h = new ExtendedInfo(r);
		var br = new BinaryReader(stream);
		h.SetSource((BoundsRecord)new ByteQuadReader().ReadEntry(br));
		h.SetFlags(br.ReadInt16());
		h.SetIndex(br.ReadInt16());
		r = h;
		return true;
	}
}
