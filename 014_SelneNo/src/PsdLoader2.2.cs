/*
 * Recognizes a file by two big-endian ints in its first 8 bytes, then parses the block that
 * follows into GradientOverlayOptions. Load requires the second header int to equal 16. It reads a
 * descriptor whose keyed items fill the options, then seeks past the block by its declared length.
 * Items with unrecognized keys are kept rather than rejected.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;

[Label]
internal sealed class PsdLoader2 : ImageLoaderBase
{
    public PsdLoader2() : base()
    {
    }
    public bool CanLoad(StreamContainer stream, int length)
    {
        var result = false;
        var signature = new byte[8];
        var readCount = stream.Read(signature);
        // Fewer than 8 bytes read means no match.
        if (readCount == 8)
        {
            int first = BigEndianConverter.ReadBigEndianInt32(signature, 0);
            int second = BigEndianConverter.ReadBigEndianInt32(signature, 4);
            result = first == 943868237 && 1197753964 == second;
        }
        return result;
    }
    public ImageHeaderBase Load(StreamContainer stream, int length)
    {
        // Load restarts at offset 8, just past the signature that CanLoad checks.
        int headerOffset = 8;
        stream.Seek(headerOffset, SeekOrigin.Begin);
        byte[] headerBytes = PsdStrings.ReadBytes(stream, 8L);
        // The block length counts bytes after this length field, so a length of 100 ends the block
        // at 8 + 4 + 100 = 112.
        int blockLength = BigEndianConverter.ReadBigEndianInt32(headerBytes, 0);
        if (BigEndianConverter.ReadBigEndianInt32(headerBytes, 4) != 16)
        {
            throw new PsdImageException(StringTable.GetString(1522743650));
        }
        GradientOverlayOptions options = new GradientOverlayOptions();
        ReadDescriptor(stream, options);
        // Seeking by the declared length skips any bytes the descriptor left unread.
        stream.Seek(headerOffset + 4 + blockLength, SeekOrigin.Begin);
        return options;
    }
    private static void ReadDescriptor(StreamContainer stream, GradientOverlayOptions options)
    {
        // The leading UTF-16 string and length-prefixed value are read only to advance the stream;
        // neither is kept.
        PsdStrings.ReadUtf16String(stream);
        new PrefixedValue(PsdStrings.ReadLengthPrefixedBytes(stream));
        var key = (string)null;
        var item = (WmfObjectBase)null;
        // Big-endian item count; zero or a negative count reads no items.
        int itemCount = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(stream, 4L), 0);
        for (int index = 0; index < itemCount; index++)
        {
            item = LayerReader.buon(stream.Stream);
            key = item.GetHandler().GetText();
            // Each item's handler text is compared by string equality against table strings, and
            // the cast in each branch throws InvalidCastException if the item has another type.
            if (key == StringTable.GetString(1522727390))
            {
                var reversedRecord = (FillStyleRecord)item;
                options.Reversed = reversedRecord.GetFlag();
            }
            else if (key == StringTable.GetString(1522727363))
            {
                var ditheredRecord = (FillStyleRecord)item;
                options.Dithered = ditheredRecord.GetFlag();
            }
            else if (key == StringTable.GetString(1522727348))
            {
                var alignedRecord = (FillStyleRecord)item;
                options.Aligned = alignedRecord.GetFlag();
            }
            else if (key == StringTable.GetString(1522727330))
            {
                var offsetRecord = (NamedGroupRecord)item;
                options.SetOffsetSettings(ValuePairSettings.FromSource(offsetRecord));
            }
            else if (key == StringTable.GetString(1522727423))
            {
                var angleProperty = (NumberProperty)item;
                options.SetAngle(angleProperty.ayka());
            }
            else if (key == StringTable.GetString(1522727392))
            {
                var fillRecord = (DualChildRecord)item;
                options.FillSettings = PsdEntryFactory.cglu(fillRecord);
            }
            else if (key == StringTable.GetString(1522727319))
            {
                var intensityProperty = (NumberProperty)item;
                options.SetIntensity((int)intensityProperty.ayka());
            }
            else if (key == StringTable.GetString(1522727353))
            {
                var document = WebpDocument.FromContainer((NamedGroupRecord)item);
                // The stop arrays are sized from the document's lists, then filled element by
                // element in order.
                options.SetColorStops(new IColorStop[document.GetColors().Count]);
                options.SetOpacityStops(new IMetrics[document.GetAlphas().Count]);
                for (int i = 0; i < document.GetColors().Count; i++)
                {
                    options.GetColorStops()[i] = document.GetColors()[i];
                }
                for (int j = 0; j < document.GetAlphas().Count; j++)
                {
                    options.GetOpacityStops()[j] = document.GetAlphas()[j];
                }
                options.SetLabel(document.GetCaption());
                options.SetFrameSize(document.GetDuration());
            }
            else
            {
                // Items with any other key are kept on the options through AddItem.
                options.AddItem(item);
            }
        }
    }
}
