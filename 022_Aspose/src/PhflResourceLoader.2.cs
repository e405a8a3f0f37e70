/*
 * Recognises a layer resource by an 8-byte signature and reads its versioned section. CanLoad
 * consumes the signature. Load seeks to absolute offset 8 itself and reads a big-endian length. It
 * then passes the whole section, version field included, to the version-2 or version-3 resource
 * class.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed class PhflResourceLoader : ILayerResourceLoader
{
    public PhflResourceLoader()
    {
    }

    public bool CanLoad(StreamContainer stream, int length)
    {
        var flag = false;
        byte[] Sig = new byte[8];
        if (stream.Read(Sig) == 8)
        {
            int rs_HDR = BigEndianConverter.ReadInt32((IList<byte>)Sig, 0);
            int rs_ID = BigEndianConverter.ReadInt32((IList<byte>)Sig, 4);
            // If fewer than 8 bytes are read, the result stays false. Otherwise both big-endian
            // words must equal the expected constants.
            flag = rs_HDR == 943868237 && 1885890156 == rs_ID;
        }

        return flag;
    }

    public LayerResource Load(StreamContainer stream, int length)
    {
        // We should move to the start of data.
        stream.Seek(8, SeekOrigin.Begin);

        // Load the length of this section.
        var rsLength = PsdStringIO.ReadBytes(stream, 4L);
        var Length = BigEndianConverter.ReadInt32((IList<byte>)rsLength, 0);
        var pos = stream.Position;
        // The section must at least hold the 2-byte version, and it must fit in the bytes left
        // after the length field.
        if (Length < 2 || Length > stream.Length - pos)
        {
            throw new FormatException("Invalid section length.");
        }

        byte[] Version = PsdStringIO.ReadBytes(stream, 2L);
        var vers = BigEndianConverter.ReadInt16(Version, 0);
        // Rewinding to just after the length field makes the data handed to the resource begin
        // with the version bytes.
        stream.Seek(pos, SeekOrigin.Begin);

        // Load all this section bytes.
        byte[] data = PsdStringIO.ReadBytes(stream, (long)Length);

        // Create the result.
        PhflResource result = null;
        switch (vers)
        {
            case 2:
                result = new PhflResourceVersion2(data);
                break;
            case 3:
                result = new PhflResourceVersion3(data);
                break;
            default:
                throw new NotSupportedException(StringTable.DecodeString(2109657422));
        }

        return result;
    }
}
