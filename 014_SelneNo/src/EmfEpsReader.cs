/// <summary>
/// Reads an EPS record from the current position: two Int32 fields, three points, then the rest of
/// the record as raw PostScript bytes.
/// </summary>
internal sealed class EmfEpsReader
{
    public static SelneNo.FileFormats.Emf.Emf.Objects.EmfEpsData ReadEpsData(System.IO.BinaryReader reader)
    {
        SelneNo.FileFormats.Emf.Emf.Objects.EmfEpsData emfEpsData = new SelneNo.FileFormats.Emf.Emf.Objects.EmfEpsData();

        long start = reader.BaseStream.Position;
        emfEpsData.SizeData = reader.ReadInt32();
        emfEpsData.Version = reader.ReadInt32();

        SelneNo.FileFormats.Emf.Emf.Objects.EmfPoint28To4[] array = new SelneNo.FileFormats.Emf.Emf.Objects.EmfPoint28To4[3];

        array[0] = EmfPointReader.ReadPoint(reader);
        array[1] = EmfPointReader.ReadPoint(reader);
        array[2] = EmfPointReader.ReadPoint(reader);

        emfEpsData.Points = array;

        // SizeData minus the bytes read since the start of this data gives the byte count.
        long cb = emfEpsData.SizeData - (reader.BaseStream.Position - start);

        // On a seekable stream the count is capped at the bytes left; otherwise ReadBytes itself
        // returns fewer bytes at the end of the stream.
        if (reader.BaseStream.CanSeek)
        {
            long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
            if (cb > remaining)
            {
                cb = remaining;
            }
        }

        // If SizeData is below the bytes already read, cb is negative and ReadBytes throws
        // ArgumentOutOfRangeException.
        emfEpsData.PostScriptData = reader.ReadBytes((int) cb);

        return emfEpsData;
    }
}
