/*
 * Recognises and reads a text layer resource. CanLoad compares two 32-bit integers from the first
 * 8 bytes against fixed values. Load seeks to absolute offset 8, reads a 4-byte length and checks
 * that many bytes remain. It then copies them into a new Txt2Resource and parses that resource
 * with a PageContextHolder before returning it.
 */
using System.IO;

using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class TextResourceLoader : Aspose.PSD.FileFormats.Psd.Layers.ILayerResourceLoader
{
	public bool CanLoad(Aspose.PSD.StreamContainer stream, int version)
	{
		bool result = false;
		byte[] array = new byte[8];
		// Fewer than 8 bytes read leaves result false, so short streams are not claimed.
		int num = stream.Read(array);
		if (num == 8)
		{
			int @int = ByteReader.ReadInt32(array, 0);
			int int2 = ByteReader.ReadInt32(array, 4);
			result = ((@int == 943868237) && (1417180210 == int2));
		}
		return result;
	}

	public Aspose.PSD.FileFormats.Psd.Layers.LayerResource Load(Aspose.PSD.StreamContainer stream, int version)
	{
		stream.Seek(8, Aspose.PSD.SeekOrigin.Begin);
		byte[] array = TextEncodingHolder2.ReadBytes(stream, 4);
		int int2 = ByteReader.ReadInt32(array, 0);
		// A negative length, or 100 with only 40 bytes remaining, throws InvalidDataException
		// before the read.
		EnsureAvailable(stream, int2);
		array = TextEncodingHolder2.ReadBytes(stream, int2);
		Txt2Resource resource = new Txt2Resource();
		resource.Data = array;
		PageContextHolder context = new PageContextHolder();
		// Parse runs before the return, so an exception from parsing surfaces from Load.
		context.Parse(resource);
		return resource;
	}

	private static void EnsureAvailable(Aspose.PSD.StreamContainer stream, int length)
	{
		if (length < 0 || length > stream.Length - stream.Position)
		{
			throw new InvalidDataException("Resource length exceeds the data available in the stream.");
		}
	}
}
