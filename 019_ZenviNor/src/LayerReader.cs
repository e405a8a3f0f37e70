/*
 * Replaces the entry with a pen state read from the stream, in this order: a grid box, then two
 * integer points stored as secondary and tertiary.
 */
using System.IO;

internal sealed class LayerReader : FrameReader
{
	internal override bool TryReadFrame(ref FileCacheKey entry, Stream stream)
	{
		BinaryReader reader = new BinaryReader(stream);
		PenState state = new PenState(entry);
		state.SetPrimary((GridBox)new QuadIntReader().ReadEntity(reader));
		state.SetSecondary((IntegerPoint)new IntPairReader3().ReadEntity(reader));
		state.SetTertiary((IntegerPoint)new IntPairReader3().ReadEntity(reader));
		entry = state;
		return true;
	}
}
