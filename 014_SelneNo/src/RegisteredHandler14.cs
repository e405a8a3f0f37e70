/*
 * Reads a CMX path record: ApplyToTarget skips 3 bytes, sets position 82 and then reads the path
 * points.
 */
using System.IO;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

internal sealed class RegisteredHandler14 : PositionedRecord
{
    public override void ApplyToTarget(NestedStreamContext cell)
    {
        cell.GetActiveStream().Seek(3, SeekOrigin.Current);

        this.SetPosition(82);

        this.ReadPathPoints(cell);
    }

    protected CmxPathPointSpec[] ReadPathPoints(NestedStreamContext cell)
    {
        // The layout is a 32-bit count, 11 skipped bytes, count pairs of 16-bit coordinates and
        // then count flag bytes.
        var count = cell.GetActiveWriter().ReadInt32();
        var stream = cell.GetActiveStream();
        stream.Seek(11, SeekOrigin.Current);
        // Each point needs 5 bytes, so a count of 10 requires 50 remaining; a negative or larger
        // count throws InvalidDataException before anything is allocated.
        if (count < 0 || (long)count * 5 > stream.Length - stream.Position)
        {
            throw new InvalidDataException();
        }

        var points = new CmxPathPointSpec[count];

        for (int index = 0; index < count; index++)
        {
            points[index] = new CmxPathPointSpec
            {
                X = cell.GetActiveWriter().ReadInt16()/1000f,
                Y = cell.GetActiveWriter().ReadInt16()/1000f
            };
        }

        for (int index = 0; index < count; index++)
        {
            var flags = cell.GetActiveWriter().ReadByte();
            var spec = points[index];
            // Flags of 0xD8 give a closed path from bit 3, jump type 3 from bits 6-7 and Bezier
            // order 1 from bits 4-5.
            spec.IsClosedPath = (flags & 8) > 0;
            spec.JumpType = (PathJumpTypes) ((flags & 192) >> 6);
            spec.BezierOrder = (flags & 48) >> 4;
        }

        return points;
    }
}
