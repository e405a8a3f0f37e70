/*
 * Keeps two parallel lists: for each accepted part, its stream's bytes go into Buffers and the
 * part into Parts at the same index, and Reset clears both together.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class CompressedPartList : ColorProfile
{
	internal List<byte[]> Buffers = new List<byte[]>();

	internal List<EmbeddedPart> Parts = new List<EmbeddedPart>();

	public CompressedPartList()
	{
	}

	public void AddCompressed(EmbeddedPart part)
	{
		// Null parts, and parts whose bdkt() is null, add nothing to either list, so the two lists
		// stay index-aligned.
		if (part != null && part.bdkt() != null)
		{
			byte[] item = StreamHelper.ReadStreamBytes(part.bdku(), true);
			Buffers.Add(item);
			Parts.Add(part);
		}
	}

	public void OpenStream(EmbeddedPart part)
	{
		part.bdkm = new MemoryStream();
	}

	internal void Reset()
	{
		Buffers.Clear();
		Parts.Clear();
	}
}
