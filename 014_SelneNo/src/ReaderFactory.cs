/*
 * Chooses a DXF reader for a stream by its format and maps entity type names to registered element
 * classes.
 */
using System;
using System.IO;
using System.Text;
using SelneNo;

[Tag]
internal static class ReaderFactory
{
    public static IPaintSource CreateReader(Stream stream, DxfFileFormat format, SurfaceState configuration)
    {
        switch (format)
        {
            case DxfFileFormat.Ascii:
                return new TextRecordReader(stream, configuration);
            case DxfFileFormat.Binary:
                {
                    byte[] array = new byte[2];
                    // Binary files are told apart by two bytes at offset 22: zero then nonzero
                    // selects VomInitializer, while any other pair or a short read selects
                    // LegacyStreamReader. Both paths reset Position to 0, so the stream must be
                    // seekable.
                    stream.Position = 22L;
                    if (stream.Read(array, 0, 2) == 2 && array[0] == 0 && array[1] != 0)
                    {
                        stream.Position = 0L;
                        return new VomInitializer(new StreamContainer(stream, false), configuration);
                    }

                    stream.Position = 0L;
                    return new LegacyStreamReader(new StreamContainer(stream, false), configuration);
                }
        }

        // Any other format value ends here, with the value appended to the message.
        throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312960353) + format);
    }

    public static StyledElement ParseObjectType(string description, bool acceptAncestorType, out DxfEntityType actualShapeType)
    {
        actualShapeType = DxfEntityType.NONE;
        // A few descriptions are matched against fixed strings first; all others go through
        // Enum.Parse.
        if (description == StringDecoder.DecodeString(312960305))
        {
            actualShapeType = DxfEntityType.SOLID3D;
        }
        else if (description == StringDecoder.DecodeString(312960195))
        {
            actualShapeType = DxfEntityType.FACE3D;
        }
        else if (description == StringDecoder.DecodeString(312960212))
        {
            actualShapeType = DxfEntityType.MULTILEADER;
        }
        else if (description == StringDecoder.DecodeString(312961368))
        {
            actualShapeType = DxfEntityType.COORDINATIONMODEL;
        }

        if (actualShapeType == DxfEntityType.NONE)
        {
            try
            {
                // Enum.Parse is case-sensitive and also accepts numeric text, so "9999" yields
                // that number as the type rather than NONE. An unknown name or null throws and
                // maps to NONE.
                actualShapeType = (DxfEntityType)Enum.Parse(typeof(DxfEntityType), description);
            }
            catch (Exception)
            {
                actualShapeType = DxfEntityType.NONE;
            }
        }

        return acceptAncestorType ? ClassRegistry.ResolveEntity(actualShapeType) : ClassRegistry.FindEntity(actualShapeType);
    }
}
