/*
 * Reads fixed slots of short-sample tags and turns them into display strings and numbers, and
 * writes bitmap records into a binary stream. RecordInfoProvider looks up tags 1, 4 and 2 and
 * sends each found tag through its static decoders to build a list of name/value items.
 * BitmapBlockWriter optionally writes a bitmap header, then picks a pixel or compressed writer by
 * data type and checks that the number of bytes written equals the expected object size.
 * DataFeedSource holds a cached item, either given directly or resolved from text and a style, and
 * builds its view around itself.
 */
using System.Collections.Generic;
using System.IO;
using System;

internal sealed class RecordInfoProvider : MetaMetadataTag
{
    public RecordInfoProvider(Glyph[] tags) : base(tags)
    {
    }

    /// <summary>
    /// Slot 4 is reduced to its high byte when it is 256 or more, so 768 (0x0300) maps to 3, while
    /// 255 stays 255 and falls to the default empty string.
    /// </summary>
    public static string GetFormatName(ShortSamples tag)
    {
        ushort shVal = tag.Samples[4];
        if (shVal >= 256)
        {
            shVal /= 256;
        }

        switch (shVal)
        {
            case 0:
                return StringTable.GetString(2013451155);
            case 1:
                return StringTable.GetString(2013451161);
            case 2:
                return StringTable.GetString(2013451148);
            case 3:
                return StringTable.GetString(2013450869);
            case 4:
                return StringTable.GetString(2013450861);
            case 5:
                return StringTable.GetString(2013450845);
            case 6:
                return StringTable.GetString(2013450814);
            case 16:
                return StringTable.GetString(2013450773);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Slot 16 is matched as it is, with no high-byte reduction; any value outside 16 to 20 gets a
    /// fixed fallback string rather than an empty one.
    /// </summary>
    public static string GetTypeName(ShortSamples tag)
    {
        switch (tag.Samples[16])
        {
            case 16:
                return StringTable.GetString(2013450766);
            case 17:
                return StringTable.GetString(2013336529);
            case 18:
                return StringTable.GetString(2013450999);
            case 19:
                return StringTable.GetString(2013451005);
            case 20:
                return StringTable.GetString(2013450979);
            default:
                return StringTable.GetString(2013323392);
        }
    }

    /// <summary>
    /// Slot 17 uses the same high-byte reduction as the format slot, so 0x0100 maps to 1, and
    /// values with no case return an empty string.
    /// </summary>
    public static string GetChannelName(ShortSamples tag)
    {
        ushort shVal = tag.Samples[17];
        if (shVal >= 256)
        {
            shVal /= 256;
        }

        switch (shVal)
        {
            case 0:
                return StringTable.GetString(2013334493);
            case 1:
                return StringTable.GetString(2013450985);
            case 2:
                return StringTable.GetString(2013450972);
            case 3:
                return StringTable.GetString(2013450958);
            case 4:
                return StringTable.GetString(2013450943);
            case 5:
                return StringTable.GetString(2013450913);
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Computes 2 raised to (slot 26 / 64), rounded to one decimal place: slot 26 = 64 gives exp(2
    /// * ln2 * 0.5) = 2.0.
    /// </summary>
    public static double GetScaleFactor(ShortSamples tag)
    {
        return Math.Round(Math.Exp(tag.Samples[26] / 32.0 * Math.Log(2) * 0.5), 1);
    }

    /// <summary>
    /// The high-byte reduction uses integer division, so 300 becomes 1 and yields 0.1, while 250 is
    /// kept whole and yields 25.0.
    /// </summary>
    public static double GetFrameRate(ShortSamples tag)
    {
        ushort shVal = tag.Samples[35];
        if (shVal >= 256)
        {
            shVal /= 256;
        }

        return shVal / 10.0;
    }

    public static double GetBrightness(ShortSamples tag)
    {
        return tag.Samples[19] / 100.0;
    }

    public static double GetContrast(ShortSamples tag)
    {
        return tag.Samples[20] / 100.0;
    }

    /// <summary>
    /// Computes 2 raised to -(slot 22 / 32): slot 22 = 256 gives 1/256, which is not above 1, so
    /// 256 is passed to the format string; slot 22 = 0 gives exactly 1, which also takes the
    /// formatted branch with 1.
    /// </summary>
    public static string GetDivisor(ShortSamples tag)
    {
        double dShutterSpeed = Math.Exp(-(tag.Samples[22] / 32.0) * Math.Log(2));
        return dShutterSpeed > 1
            ? dShutterSpeed.ToString()
            : string.Format(StringTable.GetString(2013450883), Math.Round(1 / dShutterSpeed));
    }

    public static double GetExposure(ShortSamples tag)
    {
        return tag.Samples[1] / 32.0;
    }

    /// <summary>
    /// Tags are checked in the order 1, 4, 2, and each one that is missing is skipped along with
    /// its items. Items keep that order, so tag 1 always adds its five entries first when present.
    /// If none of the tags is found, the result is an empty array.
    /// </summary>
    public override InfoItem[] GetInfoItems()
    {
        List<InfoItem> resList = new List<InfoItem>();
        ShortSamples tag;
        if (TryGetTag<ShortSamples>(1, out tag))
        {
            resList.Add(new InfoItem(StringTable.GetString(2013450615), GetTypeName(tag)));
            resList.Add(new InfoItem(StringTable.GetString(2013450596), GetChannelName(tag)));
            resList.Add(new InfoItem(StringTable.GetString(2013450576), GetScaleFactor(tag).ToString()));
            resList.Add(new InfoItem(StringTable.GetString(2013450575), GetFrameRate(tag).ToString()));
            resList.Add(new InfoItem(StringTable.GetString(2013450534), GetFormatName(tag)));
        }

        if (TryGetTag<ShortSamples>(4, out tag))
        {
            resList.Add(new InfoItem(StringTable.GetString(2013450519), GetBrightness(tag).ToString()));
            resList.Add(new InfoItem(StringTable.GetString(2013450506), GetContrast(tag).ToString()));
            resList.Add(new InfoItem(StringTable.GetString(2013450721), GetDivisor(tag)));
        }

        if (TryGetTag<ShortSamples>(2, out tag))
        {
            resList.Add(new InfoItem(StringTable.GetString(2013450717), GetExposure(tag).ToString()));
        }

        return resList.ToArray();
    }
}

internal abstract class WrapperBase : WrappedObject
{
    protected WrapperBase(WrapperContext parent) : base(parent)
    {
    }
}

internal sealed class ChainedWrapper : IEntryStore
{
    internal ChainedWrapper(IEntryStore other) : base(other)
    {
    }
}

internal sealed class BitmapBlockWriter : ComponentSerializer
{
    private readonly BitmapData2 _bitmapData;
    private readonly int _objectSize;
    private readonly int _objectHeaderSize;

    internal BitmapBlockWriter(BitmapData2 bitmapData, int objectSize, int objectHeaderSize)
    {
        _bitmapData = bitmapData;
        _objectSize = objectSize;
        _objectHeaderSize = objectHeaderSize;
    }

    /// <summary>
    /// With no bitmap given, the record must be a BitmapData2, or the cast throws. In that case
    /// five header values are written and the 20 header bytes are taken out of the expected size,
    /// because the position check only measures what follows the header.
    /// </summary>
    internal override void WriteBlock(RecordBase record, BinaryWriter writer)
    {
        BitmapData2 bitmap;
        int objectSize;
        if (_bitmapData == null)
        {
            bitmap = (BitmapData2)record;
            writer.Write(bitmap.GetId());
            writer.Write(bitmap.GetWidth());
            writer.Write(bitmap.GetHeight());
            writer.Write((uint)bitmap.GetStride());
            writer.Write((uint)bitmap.GetDataType());
            objectSize = _objectSize - 20;
        }
        else
        {
            bitmap = _bitmapData;
            _bitmapData.GetFrame();
            objectSize = _objectSize;
        }

        ImageFrame2 frame = bitmap.GetFrame();
        // Position is read after any header, so the check below covers only the frame payload
        // written by the chosen writer.
        long dwPosition = writer.BaseStream.Position;
        switch (bitmap.GetDataType())
        {
            case BitmapDataType.BitmapDataTypePixel:
                new PixelDataWriter(bitmap).WriteBlock(frame, writer);
                break;
            case BitmapDataType.BitmapDataTypeCompressed:
                new CompressedDataWriter().WriteBlock(frame, writer);
                break;
            default:
                throw new BadLayoutException(StringTable.GetString(2013517139) + bitmap.GetDataType());
        }

        // A payload whose length differs from objectSize throws, even though its bytes have
        // already gone to the stream.
        if (dwPosition + objectSize != writer.BaseStream.Position)
        {
            throw new BadLayoutException(StringTable.GetString(2013518084));
        }
    }
}

internal sealed class DataFeedSource : FontContextHelper
{
    /// <summary>
    /// Resolves the item through the shared registry, using a context built from the style.
    /// </summary>
    public DataFeedSource(string text, FontStyleKind2 style)
    {
        Item = FontRegistry2.Instance.Resolve(text, FontContextHelper.CreateContext(style));
    }

    public DataFeedSource(CachedItem item)
    {
        Item = item;
    }

    /// <summary>
    /// Each call creates a new view bound to this source and the given context.
    /// </summary>
    internal override FeedView CreateView(ViewContext context)
    {
        return new DataFeedView(this, context);
    }
}
