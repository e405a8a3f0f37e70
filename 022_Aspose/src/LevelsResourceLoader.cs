/*
 * Recognises and reads one layer resource. CanLoad reads 8 bytes and compares two 32-bit integers
 * against fixed values. Load seeks to absolute offset 8, reads a 4-byte length, checks that many
 * bytes remain, and wraps them in a LevlResource.
 */
using System.IO;

using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class LevelsResourceLoader : Aspose.PSD.FileFormats.Psd.Layers.ILayerResourceLoader
{
	public bool CanLoad(Aspose.PSD.StreamContainer stream, int version)
	{
		bool result = false;
		byte[] header = new byte[8];
		// A short read leaves result false instead of throwing, so truncated streams are simply
		// not claimed.
		if (stream.Read(header) == 8)
		{
			int signature = ByteReader.ReadInt32(header, 0);
			int key = ByteReader.ReadInt32(header, 4);
			result = signature == 943868237 && key == 1818588780;
		}
		return result;
	}

	public Aspose.PSD.FileFormats.Psd.Layers.LayerResource Load(Aspose.PSD.StreamContainer stream, int version)
	{
		stream.Seek(8, Aspose.PSD.SeekOrigin.Begin);
		int length = ByteReader.ReadInt32(TextEncodingHolder2.ReadBytes(stream, 4), 0);
		// Rejects a negative or oversized length before any bytes are read. For example, a length
		// of 100 with 40 bytes left throws InvalidDataException.
		EnsureAvailable(stream, length);
		return new LevlResource(TextEncodingHolder2.ReadBytes(stream, length));
	}

	private static void EnsureAvailable(Aspose.PSD.StreamContainer stream, int length)
	{
		if (length < 0 || length > stream.Length - stream.Position)
		{
			throw new InvalidDataException("Resource length exceeds the data available in the stream.");
		}
	}
}
