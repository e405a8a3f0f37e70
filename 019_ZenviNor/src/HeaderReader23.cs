/*
 * Reads one layer record from a binary reader in fixed field order, and the read sequence must
 * match the stored layout exactly. After the scalar fields, it reads two nested blocks with
 * BlockRecord2. Each is configured with four counts read earlier and a flags value taken from an
 * already stored field. The finished record replaces value, and the method always returns true.
 */
using System.IO;
using ZenviNor;

internal sealed class HeaderReader23 : RecordSerializer4
{
    public override bool Read(ref ImageWrapper2 value, System.IO.BinaryReader data,
        DecoderTables3 owner)
    {
        var stream = data.BaseStream;
        // Base offset shared by both block readers: 8 bytes before the current position.
        var offset = stream.Position - 8L;
        var internalResult = new PsdLayerRecord(value);
        var result = internalResult;
        result.SetBounds(RectangleIO.ReadRect(data));
        result.SetTop(data.ReadInt32());
        result.SetLeft(data.ReadInt32());
        result.SetBottom(data.ReadInt32());
        result.SetRight(data.ReadInt32());
        result.SetMask(new PackedBytes(data.ReadInt32()));
        result.SetOpacity(data.ReadInt32());
        result.SetFlags(data.ReadInt32());
        result.SetBlendInfo(ZgeIO.ReadZge(data));
        result.SetClipBase(ColorIo.ReadArgbColor(data));
        result.SetClipTop(data.ReadInt32());
        // These four values only configure the first block reader and are not stored on the
        // record.
        var imageWidth = data.ReadInt32();
        var imageHeight = data.ReadInt32();
        var imageReference = data.ReadInt32();
        var horizontalClippingCount = data.ReadInt32();

        result.SetClipBottom(data.ReadInt32());
        result.SetClipRight(data.ReadInt32());
        // The second block reader uses this channel info.
        result.SetChannelInfo((Brush2)data.ReadInt32());
        var clippingCount = data.ReadInt32();
        
        var boundaryVertexCount = data.ReadInt32();
        var boundaryVerticalClippingCount = data.ReadInt32();
        var boundaryOffset = data.ReadInt32();

        {
            // Its flags come from the ClipTop field read above, so that field must be set before
            // this point.
            var reader = new BlockRecord2(offset, result.GetCount(), imageWidth, imageHeight, imageReference, horizontalClippingCount,
                (ChunkFlags)result.GetClipTop());
            result.SetHeaderInfo(reader.ReadBlock(data));
        }

        {
            // Its flags reuse the stored channel info, and the four counts come from the values
            // read just before.
            var reader = new BlockRecord2(offset, result.GetCount(), clippingCount, boundaryVertexCount, boundaryVerticalClippingCount,
                boundaryOffset, (ChunkFlags)result.GetChannelInfo());
            result.SetExtraInfo(reader.ReadBlock(data));
        }
        value = result;
        
        return true;
    }
}
