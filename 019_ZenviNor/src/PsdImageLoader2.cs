/*
 * Recognizes a stream by two big-endian Int32 signature values, then reads a length-prefixed,
 * version-checked block into a ViewSettings. Open seeks to byte 8 and reads the block length and a
 * version that must be 16. It then lets ReadSettings walk a counted list of segments and map known
 * keys onto the settings. Finally it seeks past the whole block using its declared length.
 */
using ZenviNor;

[StringValue]
internal sealed class PsdImageLoader2 : IStreamProbe {
    public bool Probe(StreamContainer stream, int size) {
        int type;
        bool result;
        byte[] header = new byte[8];
        // If fewer than eight bytes are read, the probe fails.
        result = stream.Read(header) == 8;
        if (result) {
            int signature = BigEndianConverter.ReadInt32BigEndian(header, 0);
            int key = BigEndianConverter.ReadInt32BigEndian(header, 4);
            type = key;
            result = signature == 943868237 && 1197753964 == type;
        }
        return result;
    }

    public ChunkDescriptor Open(StreamContainer stream, int size) {
        int offset;
        ViewSettings settings;
        offset = 8;
        stream.Seek(offset, SeekOrigin.Begin);
        byte[] header = PsdStreamHelper.ReadExactBytes(stream, 8L);
        int length = BigEndianConverter.ReadInt32BigEndian(header, 0);
        int version = BigEndianConverter.ReadInt32BigEndian(header, 4);
        // Any other version stops loading with PsdImageException before any settings are read.
        if (version != 16) {
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923785790));
        }
        settings = new ViewSettings();
        ReadSettings(stream, settings);
        // The stream is positioned by the declared length, not by what ReadSettings consumed; for
        // example, a length of 100 lands at 8 + 4 + 100 = 112, because the length counts from just
        // after its own field.
        stream.Seek((long)offset + 4 + length, SeekOrigin.Begin);
        return settings;
    }

    private static void ReadSettings(StreamContainer stream, ViewSettings settings) {
        PsdStreamHelper.ReadSwappedUnicodeStream(stream);
        new CadName(PsdStreamHelper.ReadLengthPrefixedBytes(stream));
        {
            int index;
            // The segment count is big-endian; zero or a negative value skips the loop entirely.
            int count = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4L), 0);
            index = 0;
            while (index < count) {
                // Each segment is loaded from the underlying stream and then dispatched on its
                // header key string.
                ContainerSegment segment = ImageHandlerRegistry4.LoadImage(stream.Stream);
                string key = segment.GetHeader().GetString2();
                if (key == ResourceStrings2.GetString(-923671232)) {
                    // Each known key casts its segment to a fixed type, so a segment of another
                    // type under a known key throws InvalidCastException.
                    ExtensionBlock visible = (ExtensionBlock)segment;
                    settings.SetVisible(visible.GetEnabled());
                } else if (key == ResourceStrings2.GetString(-923671211)) {
                    ExtensionBlock frozen = (ExtensionBlock)segment;
                    settings.SetFrozen(frozen.GetEnabled());
                } else if (key == ResourceStrings2.GetString(-923671206)) {
                    ExtensionBlock plotted = (ExtensionBlock)segment;
                    settings.SetPlotted(plotted.GetEnabled());
                } else if (key == ResourceStrings2.GetString(-923671244)) {
                    PsdResourceBlock origin = (PsdResourceBlock)segment;
                    settings.SetOrigin(ValuePair5.FromNode(origin));
                } else if (key == ResourceStrings2.GetString(-923671178)) {
                    ParameterRecord rotation = (ParameterRecord)segment;
                    settings.SetRotation(rotation.GetWidth());
                } else if (key == ResourceStrings2.GetString(-923390619)) {
                    DualStringLayer layer = (DualStringLayer)segment;
                    settings.SetLayer(PixelOps.ParseGradientType(layer));
                } else if (key == ResourceStrings2.GetString(-923671239)) {
                    ParameterRecord copies = (ParameterRecord)segment;
                    settings.SetCopies((int)copies.GetWidth());
                } else if (key == ResourceStrings2.GetString(-923671249)) {
                    HatchBlock block = HatchBlock.FromBlock((PsdResourceBlock)segment);
                    // Both style arrays are sized from the block's two lists and then filled
                    // element by element in list order.
                    settings.SetLineStyles(new IPenSettings[block.GetColorEntries().Count]);
                    settings.SetTextStyles(new IScaleSettings[block.GetNumericEntries().Count]);
                    for (int lineIndex = 0; lineIndex < block.GetColorEntries().Count; lineIndex++) {
                        settings.GetLineStyles()[lineIndex] = block.GetColorEntries()[lineIndex];
                    }
                    for (int textIndex = 0; textIndex < block.GetNumericEntries().Count; textIndex++) {
                        settings.GetTextStyles()[textIndex] = block.GetNumericEntries()[textIndex];
                    }
                    settings.SetTitle(block.GetName());
                    settings.SetScale(block.GetValue());
                } else {
                    // Segments whose keys match none of the known keys are passed to AddEntity in
                    // the order they were read.
                    settings.AddEntity(segment);
                }
                index++;
            }
        }
    }
}
