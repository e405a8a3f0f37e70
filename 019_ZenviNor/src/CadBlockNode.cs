/*
 * Serializes a block node into a stream as a big-endian record and reports its byte length. GetCrc
 * adds up the same parts that WriteBody emits (label, display name and non-null child segments),
 * so the two must change together. Child segments live in the base layer storage. Replacing them
 * through SetLayersCore rebuilds the layer map and handlers, and ResetSubBlocks goes through that
 * same path.
 */
using System;
using ZenviNor;

[StringValue]
internal sealed class CadBlockNode : ImageOptionsBase3
{
    public override int GetId()
    {
        return 943868237;
    }

    public override int GetSize()
    {
        return 1349274724;
    }

    public override int GetCrc()
    {
        // The total starts from a fixed 133, then adds the measured label, 4 bytes and the display
        // name's byte count. Each non-null item adds its record count, and the sum is passed
        // through Align.
        int num = 133 + PsdStreamHelper.MeasureUnicodeString(GetLabel()) + 4 + GetDisplayName().GetByteCount();
        if (GetItems() != null)
        {
            foreach (ContainerSegment segment in GetItems())
            {
                if (segment != null)
                {
                    num += segment.GetRecordCount();
                }
            }
        }

        num = StreamPaddingHelper.Align(num);
        return num;
    }

    public override int GetFlags()
    {
        return 6;
    }

    internal override ContainerSegment[] GetLayersCore()
    {
        return base.GetLayersCore();
    }

    internal override void SetLayersCore(ContainerSegment[] value)
    {
        // The base store runs first so that InitializeLayerMap and RegisterLayerHandlers see the
        // new array rather than the old one.
        base.SetLayersCore(value);
        InitializeLayerMap();
        RegisterLayerHandlers();
    }

    public override void WriteBody(StreamContainer streamContainer, int nameHandleIndex)
    {
        Guid identifier = default(Guid);
        WriteHeader(streamContainer);
        int num;
        double[] array;
        ContainerSegment[] array2;
        // The start position is kept so that PadStream at the end pads the body measured from
        // here, after what WriteHeader wrote.
        var position = streamContainer.Position;
        PsdStreamHelper.WriteFixedString(streamContainer, ResourceStrings2.GetString(-923787418), 4);
        streamContainer.Write(BigEndianConverter.Int32ToBigEndianBytes(GetKind()));
        identifier = GetIdentifier();
        PsdStreamHelper.WritePascalString(streamContainer, identifier.ToString());
        streamContainer.Write(BigEndianConverter.Int32ToBigEndianBytes(GetOrder()));
        streamContainer.Write(BigEndianConverter.Int32ToBigEndianBytes(GetWidth()));
        streamContainer.Write(BigEndianConverter.Int32ToBigEndianBytes(GetHeight()));
        streamContainer.Write(BigEndianConverter.Int32ToBigEndianBytes((int)GetLayout()));
        // Exactly eight doubles are written. A null or differently sized array is replaced by 64
        // zero bytes (8 × 8), so the record keeps its fixed layout.
        if (GetOffsets() != null && GetOffsets().Length == 8)
        {
            array = GetOffsets();
            num = 0;
            if (0 < array.Length)
            {
                do
                {
                    double offset = array[num];
                    streamContainer.Write(BigEndianConverter.DoubleToBigEndianBytes(offset));
                    num++;
                }
                while (num < array.Length);
            }
        }
        else
        {
            streamContainer.Write(new byte[64]);
        }

        streamContainer.Write(BigEndianConverter.Int32ToBigEndianBytes(GetMergeMode()));
        streamContainer.Write(BigEndianConverter.Int32ToBigEndianBytes(GetBitDepth()));
        PsdStreamHelper.WriteLengthPrefixedUnicode(streamContainer, GetLabel());
        streamContainer.Write(new byte[3]);
        PsdStreamHelper.WritePascalBytes(streamContainer, GetDisplayName().GetBytes());
        if (GetItems() != null)
        {
            streamContainer.Write(BigEndianConverter.Int32ToBigEndianBytes(
                System.Linq.Enumerable.Count(GetItems(), segment => segment != null)));
            array2 = GetItems();
            num = 0;
            while (num < array2.Length)
            {
                // As in GetCrc, null entries are skipped and left out of the count.
                if (array2[num] != null)
                {
                    array2[num].Load(streamContainer);
                }
                num++;
            }
        }
        else
        {
            // With no item array, four zero bytes stand in for a count of zero.
            streamContainer.Write(new byte[4]);
        }

        StreamPaddingHelper.PadStream(streamContainer, position);
    }

    internal override void ResetSubBlocks()
    {
        SetLayersCore(BuildDefaultLayers());
    }
}
