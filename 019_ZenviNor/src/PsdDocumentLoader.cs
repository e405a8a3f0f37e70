/*
 * Recognizes a layered image stream by two header constants and reads its first data block into a
 * PsdLayer. Open reads the block length at offset 8, buffers the whole block, checks two fields at
 * the block start and then parses a descriptor tree, either from the live stream or from the
 * buffered copy. Parsing fills the layer's descriptors, mask, opacity, fill color and clip flag.
 * The buffered bytes are stored on the layer, and the stream is left just past the block.
 * ParseDescriptors recurses into nested descriptor entries, and all levels share one layer.
 */
using System.IO;

[StringValue]
internal sealed class PsdDocumentLoader : IStreamProbe
{
    /// <summary>
    /// Chooses the parse source in Open: true, the default, parses from the stream itself, and
    /// false parses from the buffered copy of the block.
    /// </summary>
    private bool bufferStream;

    public PsdDocumentLoader()
    {
        SetBufferStream(true);
    }

    internal bool GetBufferStream()
    {
        return bufferStream;
    }

    internal void SetBufferStream(bool value)
    {
        bufferStream = value;
    }

    public bool Probe(ZenviNor.StreamContainer stream, int options)
    {
        bool result = false;
        // Reads eight bytes from the current position; a shorter read yields false instead of an
        // exception.
        byte[] header = new byte[8];

        if (stream.Read(header) == 8)
        {
            int signature = BigEndianConverter.ReadInt32BigEndian(header, 0);
            int type = BigEndianConverter.ReadInt32BigEndian(header, 4);

            // Both big-endian words must match fixed constants. PsdThumbnailLoader checks the same
            // first word against a different second one.
            result = signature == 943868237 && type == 1818654770;
        }

        return result;
    }

    public ChunkDescriptor Open(ZenviNor.StreamContainer stream, int options)
    {
        // The length field is read at offset 8, wherever Probe left the stream.
        stream.Seek(8L, ZenviNor.SeekOrigin.Begin);
        byte[] data = PsdStreamHelper.ReadExactBytes(stream, 4L);
        PsdLayer layer;
        int length = BigEndianConverter.ReadInt32BigEndian(data, 0);
        // Block start, just after the length field; used at the end to skip past the whole block.
        long position = stream.Position;

        // Reading the block moves the stream to the block end, so the next step seeks back to the
        // block start.
        data = ReadSizedBlock(stream, length);

        // The first two big-endian words of the block must be 0 and then 16; otherwise
        // PsdImageException is thrown.
        stream.Seek(12L, ZenviNor.SeekOrigin.Begin);

        if (BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4L), 0) != 0)
        {
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923785873));
        }

        if (BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4L), 0) != 16)
        {
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923785945));
        }

        layer = new PsdLayer();

        string name;
        CadName className;

        // Both branches start parsing at block offset 8. After the two checks the live stream is
        // already at absolute offset 20, and the copy, which begins at absolute 12, is seeked to
        // its own offset 8.
        if (GetBufferStream())
        {
            ParseDescriptors(stream, out name, out className, ref layer);
        }
        else
        {
            using (MemoryStream memory = new MemoryStream(data))
            {
                using (ZenviNor.StreamContainer container = new ZenviNor.StreamContainer(memory, true))
                {
                    container.Seek(8L, ZenviNor.SeekOrigin.Begin);
                    ParseDescriptors(container, out name, out className, ref layer);
                }
            }
        }

        layer.SetImageData(data);

        // Leaves the stream just past the block whatever parsing consumed; a block length of 100
        // ends at 12 + 100 = 112.
        stream.Seek(position + layer.GetImageData().Length, ZenviNor.SeekOrigin.Begin);

        return layer;
    }

    private static byte[] ReadSizedBlock(ZenviNor.StreamContainer stream, int length)
    {
        // A negative size, or one larger than the bytes left, fails here with PsdImageException
        // before any buffer is allocated.
        if (length < 0 || length > stream.Length - stream.Position)
        {
            throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException("Block length " + length + " exceeds the available data.");
        }

        return PsdStreamHelper.ReadExactBytes(stream, length);
    }

    private static void ParseDescriptors(ZenviNor.StreamContainer stream, out string name, out CadName className, ref PsdLayer layer)
    {
        // Each descriptor starts with a name and a class identifier, followed by a big-endian item
        // count.
        name = PsdStreamHelper.ReadSwappedUnicodeStream(stream);

        className = new CadName(PsdStreamHelper.ReadLengthPrefixedBytes(stream));

        ContainerSegment segment;
        int matched;

        byte[] buffer = PsdStreamHelper.ReadExactBytes(stream, 4L);

        int itemCount = BigEndianConverter.ReadInt32BigEndian(buffer, 0);

        for (int itemIndex = 0; itemIndex < itemCount; itemIndex++)
        {
            // A registry first tries to recognize the item from the underlying stream; a null
            // result sends the item to the key-and-type reading below.
            segment = ImageHandlerRegistry4.LoadImage(stream.Stream);

            if (segment != null)
            {
                layer.AddDescriptor(segment);
            }

            // Called for every item, including those where segment is null.
            LayerFactory.CreateLayer(segment, layer);

            if (segment is PsdResourceBlock)
            {
                PsdResourceBlock block = (PsdResourceBlock)segment;

                // Counts recognized children (mask, opacity and fill color), and the layer is
                // marked clipped only when the count is exactly 3.
                matched = 0;

                for (int childIndex = 0; childIndex < block.GetChildren().Length; childIndex++)
                {
                    ContainerSegment child = block.GetChildren()[childIndex];

                    if (child is DualStringLayer)
                    {
                        DualStringLayer stringLayer = (DualStringLayer)child;

                        if (stringLayer.get_Name().GetString2().Equals(ResourceStrings2.GetString(-923792892)))
                        {
                            layer.SetMask(PsdDescriptorMapper.GetColorSpaceId(stringLayer));

                            matched++;
                        }
                    }

                    if (child is ParameterRecord)
                    {
                        ParameterRecord parameter = (ParameterRecord)child;

                        if (parameter.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923792663)))
                        {
                            // Width is divided by 100, so 75 gives an opacity of 0.75.
                            layer.SetOpacity(parameter.GetWidth() / 100d);

                            matched++;
                        }
                    }

                    if (child is PsdResourceBlock)
                    {
                        PsdResourceBlock colorBlock = (PsdResourceBlock)child;

                        if (colorBlock.GetHeader().GetString2().Equals(ResourceStrings2.GetString(-923671110)))
                        {
                            ContainerSegment[] components = colorBlock.GetChildren();

                            // Each component starts at −1, so the fill color is set only when all
                            // three keyed scales are present; each scale is truncated to int.
                            int red = -1;
                            int green = -1;
                            int blue = -1;

                            for (int componentIndex = 0; componentIndex < components.Length; componentIndex++)
                            {
                                ContainerSegment component = components[componentIndex];

                                if (component is ScaleRecord)
                                {
                                    ScaleRecord scale = (ScaleRecord)component;
                                    string key = scale.GetHeader().GetString2();
                                    if (key == ResourceStrings2.GetString(-923670898))
                                    {
                                        red = (int)scale.GetScale();
                                    }
                                    else if (key == ResourceStrings2.GetString(-923670893))
                                    {
                                        green = (int)scale.GetScale();
                                    }
                                    else if (key == ResourceStrings2.GetString(-923670888))
                                    {
                                        blue = (int)scale.GetScale();
                                    }
                                }
                            }

                            if (red != -1 && green != -1 && blue != -1)
                            {
                                // Alpha is fixed at 255, so the fill color is opaque.
                                layer.SetFillColor(ZenviNor.Color.FromArgb(255, red, green, blue));

                                matched++;
                            }
                        }
                    }
                }

                layer.SetClipped(matched == 3);
            }

            // An unrecognized item is read as a length-prefixed key followed by a big-endian type
            // word that selects how its value is read.
            if (segment == null)
            {
                CadName key = new CadName(PsdStreamHelper.ReadLengthPrefixedBytes(stream));

                buffer = PsdStreamHelper.ReadExactBytes(stream, 4L);

                int type = BigEndianConverter.ReadInt32BigEndian(buffer, 0);

                // This type carries a big-endian size followed by that many bytes, with the size
                // checked by ReadSizedBlock.
                if (type == 1952740449)
                {
                    BinaryChunk chunk = new BinaryChunk(key);

                    buffer = PsdStreamHelper.ReadExactBytes(stream, 4L);

                    int size = BigEndianConverter.ReadInt32BigEndian(buffer, 0);

                    chunk.SetData(ReadSizedBlock(stream, size));

                    segment = chunk;
                }
                else if (type == 1331849827)
                {
                    string nestedName;
                    CadName nestedClassName;

                    // This type nests a full descriptor. Its items are added to the same layer,
                    // and segment stays null, so nothing is added for the wrapper itself.
                    ParseDescriptors(stream, out nestedName, out nestedClassName, ref layer);
                }
                else if (type == 1651470188)
                {
                    IntegerPayloadRecord record = new IntegerPayloadRecord(key, type);

                    // This type carries exactly one byte of payload.
                    record.SetPayload(PsdStreamHelper.ReadExactBytes(stream, 1L));

                    segment = record;
                }
                else
                {
                    // Any other type reads no value bytes, so the stream stays right after the
                    // type word.
                    segment = new IntegerPayloadRecord(key, type);
                }

                if (segment != null)
                {
                    layer.AddDescriptor(segment);
                }
            }
        }
    }
}
