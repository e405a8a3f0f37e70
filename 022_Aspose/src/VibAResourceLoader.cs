using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

/// <summary>
/// Recognizes and reads one layer resource. CanLoad checks an 8-byte big-endian signature and type.
/// Load seeks to absolute offset 8 and reads a length field, 18 info bytes, an OSType structure
/// list and 2 skipped bytes, then builds a VibAResource. Because of the absolute seek, Load treats
/// position 0 of the container as the start of this resource.
/// </summary>
internal sealed class VibAResourceLoader : ILayerResourceLoader
{
	public bool CanLoad(StreamContainer psdStreamContainer, int length)
	{
		bool result = false;

		// CanLoad consumes up to 8 bytes whether or not they match, and a short read leaves the
		// result false.
		byte[] buff = new byte[8];
		if (psdStreamContainer.Read(buff) == 8)
		{
			int sig = BigEndianConverter.ReadInt32(buff, 0);
			int type = BigEndianConverter.ReadInt32(buff, 4);

			result = sig == 943868237 && type == 1986617921;
		}

		return result;
	}

	public LayerResource Load(StreamContainer psdStreamContainer, int length)
	{
        // 8 4 Length of the rest of the resource.

        psdStreamContainer.Seek(8, SeekOrigin.Begin);

        byte[] bytes4Length = PsdStringIO.ReadBytes(psdStreamContainer, 4L);
        int lengthOfTheRestResource = BigEndianConverter.ReadInt32(bytes4Length, 0);
        // Lengths outside the range 24 to 60 inclusive throw PsdImageArgumentException.
        if (lengthOfTheRestResource < 24)
            throw new PsdImageArgumentException("not supported object's(256) length less than 24");
        if (lengthOfTheRestResource > 60)
            throw new PsdImageArgumentException("not supported oject's(256) length more than 60");

        byte[] infoBuffer = new byte[18];
        byte[] readBuffer = PsdStringIO.ReadBytes(psdStreamContainer, 18L);
        // infoBuffer keeps its own copy of the 18 bytes read.
        System.Array.Copy(readBuffer, infoBuffer, 18);

        // How much this reads is decided by the registry reader; the declared length is only
        // range-checked.
        OSTypeStructure[] osType = OSTypeStructuresRegistry.ReadFromStream(psdStreamContainer);
        
        // Skip 2 bytes
        PsdStringIO.ReadBytes(psdStreamContainer, 2L);

        VibAResource vibA = new VibAResource(osType, infoBuffer);

        return vibA;
	}
}
