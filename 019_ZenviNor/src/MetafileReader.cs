/*
 * Reads a fixed-layout record into a ProfileRecord2. It reads a box, three point stops, four
 * integers, a transform, a color, and then two groups, each made of a usage value plus four
 * unsigned integers. Each group then drives a DibImageBlock that reads one payload from the
 * stream. The method always returns true and replaces the caller's key with the built record.
 */
using System.IO;

internal sealed class MetafileReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey a, Stream b)
    {
        // The start is taken 8 bytes before the current position and passed to both DIB blocks.
        long start = b.Position - 8L;
        BinaryReader reader = new BinaryReader(b);
        ProfileRecord2 record = new ProfileRecord2(a);

        record.SetBrush((GridBox)new QuadIntReader().ReadEntity(reader));
        record.SetStops(new IntegerPoint[3]);
        record.GetStops()[0] = (IntegerPoint)new IntPairReader3().ReadEntity(reader);
        record.GetStops()[1] = (IntegerPoint)new IntPairReader3().ReadEntity(reader);
        record.GetStops()[2] = (IntegerPoint)new IntPairReader3().ReadEntity(reader);
        record.SetScaleX(reader.ReadInt32());
        record.SetScaleY(reader.ReadInt32());
        record.SetOffsetX(reader.ReadInt32());
        record.SetOffsetY(reader.ReadInt32());
        record.SetLineStyle((AffineMatrix2)new Vector4Reader().ReadEntry(reader));
        record.SetFillStyle((PackedColor5)new RecordReader4().ReadEntity(reader));
        // The read order is fixed: the BlendMode and ColorA–D group comes before the ClipMode and
        // AlphaA–D group, and both must be read before either payload.
        record.SetBlendMode((DibColorUsage)reader.ReadUInt32());
        record.SetColorA(reader.ReadUInt32());
        record.SetColorB(reader.ReadUInt32());
        record.SetColorC(reader.ReadUInt32());
        record.SetColorD(reader.ReadUInt32());
        record.SetMarginLeft(reader.ReadInt32());
        record.SetMarginTop(reader.ReadInt32());
        record.SetClipMode((DibColorUsage)reader.ReadUInt32());
        record.SetAlphaA(reader.ReadUInt32());
        record.SetAlphaB(reader.ReadUInt32());
        record.SetAlphaC(reader.ReadUInt32());
        record.SetAlphaD(reader.ReadUInt32());

        // The double cast keeps only the low 16 bits; for example, 0x00010002 becomes 2.
        DibImageBlock first = new DibImageBlock(start, record.GetRevision(), record.GetColorA(), record.GetColorB(), record.GetColorC(), record.GetColorD(), (ParameterMode)(ushort)(uint)record.GetBlendMode());
        record.SetRegionA(first.ReadPayload(reader));
        DibImageBlock second = new DibImageBlock(start, record.GetRevision(), record.GetAlphaA(), record.GetAlphaB(), record.GetAlphaC(), record.GetAlphaD(), (ParameterMode)(ushort)(uint)record.GetClipMode());
        // The second payload follows the first in the stream, so these two reads cannot be
        // swapped.
        record.SetRegionB(second.ReadPayload(reader));

        a = record;
        return true;
    }
}
