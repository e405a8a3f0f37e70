/*
 * Parses a print flags resource block of big-endian fields; GetBlockCount returns a fixed 10000.
 */
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Resources;

/// <summary>
/// Reads the print flags image resource.
/// </summary>
internal sealed class PrintFlagsResourceReader : IResourceReader
{
	public int GetBlockCount()
	{
		return 10000;
	}

	public ResourceBlock ParseBlock(byte[] data)
	{
	    var resource = new PrintFlagsResource();
		// The last field read is an Int16 at offset 8, so it needs at least 10 bytes.
		if (data.Length < 10)
			throw new PsdImageResourceException(StringTable.DecodeString(2109643927), resource);

		resource.Version = BigEndianConverter.ReadInt16(data, 0);
		// A single byte at offset 2; offset 3 is skipped.
		resource.CenterCropMark = data[2];
		resource.BleedWidth = BigEndianConverter.ReadInt32(data, 4);
		resource.BleedScale = BigEndianConverter.ReadInt16(data, 8);

		return resource;
	}
}
