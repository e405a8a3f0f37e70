/*
 * Replaces the key with a ResourceReference built from it, holding a GridBox read by
 * QuadIntReader, and always returns true.
 */
using System.IO;

internal sealed class RecordLoader : FrameReader
{
	internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
	{
		BinaryReader reader = new BinaryReader(stream);
		ResourceReference reference = new ResourceReference(key);
		reference.SetResource((GridBox)new QuadIntReader().ReadEntity(reader));
		key = reference;
		return true;
	}
}
