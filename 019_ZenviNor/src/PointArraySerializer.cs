/*
 * Reads and writes path geometry as bounds, a path count, a total point count, per-path point
 * counts and then the points. Read skips the stored total and recomputes it from the per-path
 * counts, checking each count against the bytes left before the arrays are read.
 */
using ZenviNor;
using System.IO;

internal sealed class PointArraySerializer : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 image, BinaryReader reader, DecoderTables3 tables)
    {
        PathGeometryData data = new PathGeometryData(image);
        data.SetBounds(RectangleIO.ReadRect(reader));
        int count = reader.ReadInt32();
        reader.ReadInt32();
        CheckCount(reader, count, 4);
        int[] lengths = BinaryHelpers.ReadInt32Array(count, reader);
        // The sum is kept as a long so that large per-path counts cannot overflow before the
        // check.
        long totalPoints = 0;
        for (int i = 0; i < lengths.Length; i++)
        {
            if (lengths[i] < 0)
            {
                throw new InvalidDataException();
            }

            totalPoints += lengths[i];
        }

        CheckCount(reader, totalPoints, 1);
        data.SetPaths(ArrayIo2.ReadPointArrays(lengths, reader));
        image = data;
        return true;
    }

    public override void Write(ImageWrapper2 image, BinaryWriter writer, ResourceHolder7 resources)
    {
        PathGeometryData data = image as PathGeometryData;
        RectangleIO.WriteRect(writer, data.GetBounds());
        Point[][] paths = data.GetPaths();
        writer.Write(paths.Length);
        writer.Write(BinaryHelpers.CountPoints(data.GetPaths()));
        BinaryHelpers.WritePointCounts(writer, data.GetPaths());
        ArrayIo2.WritePointArrays(writer, paths);
    }

    /// <summary>
    /// Rejects negative counts and, on seekable streams, counts whose elements could not fit in the
    /// remaining bytes: 10 bytes left with 4-byte elements allows at most 2. Non-seekable streams
    /// get only the sign check.
    /// </summary>
    private static void CheckCount(BinaryReader reader, long count, int elementSize)
    {
        Stream stream = reader.BaseStream;
        if (count < 0 || (stream.CanSeek && count > (stream.Length - stream.Position) / elementSize))
        {
            throw new InvalidDataException();
        }
    }
}
