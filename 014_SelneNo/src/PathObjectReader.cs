/*
 * Fills a CdrPathObject's points and per-point type bytes from one record, after capping the
 * stored count at what the remaining bytes can hold; any other object is left untouched and
 * nothing is read.
 */
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cdr.Types;

internal sealed class PathObjectReader : RecordProcessorBase
{
    protected override void ProcessRecord(CdrBinaryReader reader, CdrReader header, CdrObject obj, int recordLength)
    {
        CdrPathObject pathObject = obj as CdrPathObject;
        if (pathObject == null)
        {
            return;
        }

        reader.GetStream().Seek(4, System.IO.SeekOrigin.Current);
        var recPointsCount = reader.ReadInt16() + reader.ReadInt16(); // Points Count + Types Count

        // Bytes needed per point: two coordinates of 2 bytes at BitDepth 16, otherwise 4 bytes
        // each, plus one type byte. At BitDepth 16 that is 5, so 66 bytes left allows (66 - 16) /
        // 5 = 10 points.
        short min = (short)(2*(header.BitDepth == 16 ? 2 : 4) + 1);
        // The remaining length still includes the 16 bounds bytes skipped below, which is why 16
        // is subtracted before dividing.
        long left = reader.GetRemainingLength();
        if (left < 16)
        {
            recPointsCount = 0;
        }
        else if (recPointsCount > (left - 16) / min)
        {
            recPointsCount = (int)((left - 16) / min);
        }

        reader.GetStream().Seek(16, System.IO.SeekOrigin.Current); // Skip bounds

        var points = new PointD[recPointsCount];
        var types = new byte[recPointsCount];
        for (int i = 0; i < recPointsCount; i++)
        {
            points[i] = new PointD(reader.ReadLength(header.BitDepth), reader.ReadLength(header.BitDepth));
        }

        for (int i = 0; i < recPointsCount; i++)
        {
            types[i] = reader.ReadByteValue();
        }

        pathObject.PointTypes = types;
        pathObject.Points = points;
    }
}
