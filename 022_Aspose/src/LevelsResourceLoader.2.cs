/*
 * Recognises one layer resource by two fixed big-endian 32-bit values in its first 8 bytes. Load
 * seeks past those 8 bytes, reads a 4-byte big-endian length and wraps that many following bytes
 * in a LevlResource.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class LevelsResourceLoader : ILayerResourceLoader
{
	public bool CanLoad(StreamContainer stream, int resourceSize)
	{
		bool result = false;
		byte[] array = new byte[8];
		if (stream.Read(array) == 8)
		{
			int value = BigEndianConverter.ReadInt32((IList<byte>)array, 0);
			int value2 = BigEndianConverter.ReadInt32((IList<byte>)array, 4);
			result = value == 943868237 && 1818588780 == value2;
		}
		return result;
	}

	public LayerResource Load(StreamContainer stream, int resourceSize)
	{
		stream.Seek(8L, SeekOrigin.Begin);
		byte[] buffer = PsdStringIO.ReadBytes(stream, 4L);
		int count = BigEndianConverter.ReadInt32((IList<byte>)buffer, 0);
		// A negative length, or one above resourceSize, throws before any buffer is allocated.
		if (count < 0 || count > resourceSize)
		{
			throw new System.IO.InvalidDataException();
		}
		byte[] buffer2 = PsdStringIO.ReadBytes(stream, count);
		return new LevlResource(buffer2);
	}
}
