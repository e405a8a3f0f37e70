/*
 * Reads an EMF EPS data object from a BinaryReader: a size and a version, three points, and then
 * the PostScript bytes that fill out the declared size.
 */
using System;
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Objects;

internal sealed class EmfEpsDataReader
{
    public EmfEpsDataReader()
    {
    }

    public static EmfEpsData ReadEpsData(BinaryReader reader)
    {
        long start = reader.BaseStream.Position;
        EmfEpsData epsData = new EmfEpsData() { SizeData = reader.ReadInt32(), Version = reader.ReadInt32() };
        EmfPoint28To4[] points = new EmfPoint28To4[3];
        points[0] = EmfPointReader.ReadPoint28To4(reader);
        points[1] = EmfPointReader.ReadPoint28To4(reader);
        points[2] = EmfPointReader.ReadPoint28To4(reader);
        epsData.Points = points;
        // SizeData counts this whole object from its size field on. For example, SizeData 100
        // leaves 68 bytes after the 32 already read.
        long length = epsData.SizeData - (reader.BaseStream.Position - start);
        // Only a seekable stream reports its length, so only then is a SizeData that runs past the
        // end cut down to the bytes left.
        if (reader.BaseStream.CanSeek)
        {
            long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
            if (length > remaining)
            {
                length = remaining;
            }
        }
        // A SizeData smaller than what was already read, say 20, gives a negative length and
        // throws.
        if (length < 0 || length > int.MaxValue)
        {
            throw new InvalidDataException("Invalid EPS data size.");
        }
        epsData.PostScriptData = reader.ReadBytes((int) length);
        return epsData;
    }
}
