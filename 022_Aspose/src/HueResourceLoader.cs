/*
 * Recognizes a hue/saturation layer resource by the two fixed big-endian integers in its first
 * eight bytes, then loads it by reading a big-endian length at offset 8 followed by that many
 * bytes into a Hue2Resource. Load seeks to offset 8 itself, so it does not depend on where CanLoad
 * left the stream.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

/// <summary>
/// Hue saturation adjustment 2 resource loader.
/// </summary>
internal sealed class HueResourceLoader : ILayerResourceLoader
{
	public bool CanLoad(StreamContainer stream, int resourceId)
	{
		bool retVal = false;

		var data = new byte[8];
		if (stream.Read(data) == 8)
		{
			var signatureValue = BigEndianConverter.ReadInt32(data, 0);
			var resourceKey = BigEndianConverter.ReadInt32(data, 4);

			retVal = signatureValue == 943868237 &&
			         1752524082 == resourceKey;
		}

		return retVal;
	}

	public LayerResource Load(StreamContainer stream, int resourceId)
	{
		// reading rawContent
		stream.Seek(8, SeekOrigin.Begin);
		var datalenData = PsdStringIO.ReadBytes(stream, 4L);
		var datalen = BigEndianConverter.ReadInt32(datalenData, 0);
		// A negative length, or one longer than the bytes left after the length field, throws
		// before any data is read.
		if (datalen < 0 || (long)datalen > stream.Length - stream.Position)
		{
			throw new ImageLoadException("Invalid hue/saturation resource data length.");
		}

		var data = PsdStringIO.ReadBytes(stream, (long)datalen);

		var retVal = new Hue2Resource(data);

		return retVal;
	}
}
