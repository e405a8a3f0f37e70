/*
 * Parses a CMX path record: it skips 3 bytes, sets the offset to 82, then reads an Int32 point
 * count and skips 11 more bytes. It then reads all X/Y Int16 pairs, scaled by 1/1000, followed by
 * one flags byte per point.
 */
using System;
using SelneNo.FileFormats.Cmx.ObjectModel;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Cmx.Reader;



internal sealed class CmxPathReader : RecordHandler
{
    public override void ReadRecord(StreamFilterState state)
    {
        state.GetStream().Seek(3, System.IO.SeekOrigin.Current);
        SetOffset(82);
        ReadPathPoints(state);
    }

    protected CmxPathPointSpec[] ReadPathPoints(StreamFilterState state)
    {
        var count = state.GetReader().ReadInt32();

        state.GetStream().Seek(11, System.IO.SeekOrigin.Current);

        // Each point takes two Int16 coordinates and one flags byte.
        var remaining = state.GetStream().Length - state.GetStream().Position;
        // Each point needs 5 bytes, so a negative count or one larger than the remaining bytes
        // divided by 5 fails before the array is allocated.
        if (count < 0 || count > remaining / 5)
        {
            throw new System.IO.EndOfStreamException();
        }

        var specs = new CmxPathPointSpec[count];

        for (int i = 0; i < count; i++)
        {
            specs[i] = new CmxPathPointSpec
            {
                X = state.GetReader().ReadInt16() / 1000f,
                Y = state.GetReader().ReadInt16() / 1000f
            };
        }

        for (int j = 0; j < count; j++)
        {
            byte flags = state.GetReader().ReadByte();
            var spec = specs[j];
            // Flags 0x58 give closed (bit 3), jump type 1 (bits 6–7) and Bezier order 1 (bits
            // 4–5).
            spec.IsClosedPath = (1 << 3 & flags) > 0;
            spec.JumpType = (PathJumpTypes)(Convert.ToByte(((1 << 8) - 1) << 6 & flags) >> 6);
            spec.BezierOrder = ((1 << 2) - 1 << 4 & flags) >> 4;
        }

        return specs;
    }
}
