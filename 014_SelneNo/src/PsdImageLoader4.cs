using System.IO;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SeekOrigin = SelneNo.SeekOrigin;

/// <summary>
/// Reads the object-based layer effects block with the key 'lfx2'.
/// </summary>
[Tag]
internal sealed class PsdImageLoader4 : IStreamProbe
{
    /// <summary>
    /// Chooses whether the descriptor is parsed from the source stream or from a copy of the block
    /// body.
    /// </summary>
    private bool readInPlace;

    /// <summary>
    /// Initializes a new instance of the <see cref="PsdImageLoader4"/> class.
    /// </summary>
    public PsdImageLoader4()
    {
        // Reading in place is the default.
        SetReadInPlace(true);
    }

    /// <summary>
    /// Gets a value indicating whether the descriptor is read directly from the source stream.
    /// </summary>
    /// <value>If <c>true</c>, the descriptor is read from the source stream; otherwise from a copy of the block.</value>
    internal bool GetReadInPlace()
    {
        return readInPlace;
    }

    internal void SetReadInPlace(bool value)
    {
        readInPlace = value;
    }

    /// <summary>
    /// Determines whether the specified signature contains keyword.
    /// </summary>
    /// <param name="signature">The signature.</param>
    /// <param name="version">The version.</param>
    public bool IsValidHeader(StreamContainer signature, int version)
    {
        bool result = false;
        // The first 8 bytes must be two big-endian ints equal to the expected constants. A short
        // read returns false.
        byte[] buffer = new byte[8];
        if (signature.Read(buffer) == 8)
        {
            int signatureValue = ByteOrderConverter.ReadInt32BigEndian(buffer, 0);
            int keyword = ByteOrderConverter.ReadInt32BigEndian(buffer, 4);
            result = signatureValue == 943868237 && keyword == 1818654770;
        }

        return result;
    }

    /// <summary>
    /// Loads the additional information block from the specified signature.
    /// </summary>
    /// <param name="signature">The signature.</param>
    /// <param name="version">The version.</param>
    public ResourceBase ReadHeader(StreamContainer signature, int version)
    {
        // Layout is an 8-byte signature and key, a 4-byte big-endian length at offset 8, then the
        // body from offset 12.
        signature.Seek(8, SeekOrigin.Begin);
        var lengthBytes = PsdIoHelpers.ReadBytes(signature, 4);
        var length = ByteOrderConverter.ReadInt32BigEndian(lengthBytes, 0);
        var position = signature.Position;
        // Rejects negative lengths and lengths past the end of the stream before allocating the
        // body buffer.
        if (length < 0 || length > signature.Stream.Length - position)
        {
            throw new PsdImageException("The block length is out of range.");
        }

        // The whole body is kept as raw data, whatever the descriptor parse consumes.
        var bytes = PsdIoHelpers.ReadBytes(signature, length);
        // Rewinds to the body start to parse its fields. The two ints at 12 and 16 must be 0 and
        // 16, and the descriptor follows at 20.
        signature.Seek(12, SeekOrigin.Begin);
        var channels = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(signature, 4), 0);
        if (channels != 0)
        {
            throw new PsdImageException(StringDecoder.DecodeString(312893354));
        }

        var depth = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(signature, 4), 0);
        if (depth != 16)
        {
            throw new PsdImageException(StringDecoder.DecodeString(312893266));
        }

        var layerResource = new PsdLayerEffects();
        // In place, the descriptor continues from offset 20 of the source stream.
        if (GetReadInPlace())
        {
            ReadDescriptor(signature, out string name, out ClassIdentifier definition, ref layerResource);
        }
        else
        {
            using (var ms = new MemoryStream(bytes))
            {
                using (var container = new StreamContainer(ms, true))
                {
                    // The copy starts at stream offset 12, so offset 8 in the copy is the same
                    // point as offset 20.
                    container.Seek(8, SeekOrigin.Begin);
                    ReadDescriptor(container, out string name, out ClassIdentifier definition, ref layerResource);
                }
            }
        }
        layerResource.SetData(bytes);

        // The stream is left at the end of the block, however far the descriptor parse read.
        signature.Seek(position + layerResource.GetData().Length, SeekOrigin.Begin);
        return layerResource;
    }

    /// <summary>
    /// Reads a name, a class key, a big-endian item count, then that many items. Recognised fields
    /// are merged into additionalInfo.
    /// </summary>
    private static void ReadDescriptor(StreamContainer container, out string name, out ClassIdentifier nameDefinition, ref PsdLayerEffects additionalInfo)
    {
        name = PsdIoHelpers.ReadSwappedUnicodeString(container);
        nameDefinition = new ClassIdentifier(PsdIoHelpers.ReadLengthPrefixedBlock(container));

        var tag = PsdIoHelpers.ReadBytes(container, 4);
        var count = ByteOrderConverter.ReadInt32BigEndian(tag, 0);
        for (var i = 0; i < count; i++)
        {
            // Items the registry cannot read come back null and are handled manually below.
            var descriptor = FormatHandlerRegistry2.LoadImage(container.Stream);
            if (descriptor != null)
            {
                additionalInfo.AddStructure(descriptor);
            }
            PsdBlockFactory.CreateBlock(descriptor, additionalInfo);
            if (descriptor is ClassDefinition)
            {
                var reference = (ClassDefinition)descriptor;

                // Counts recognised fields. A repeated field counts each time it appears.
                var numFields = 0;
                for (var j = 0; j < reference.GetStructures().Length; j++)
                {
                    KeyedStreamBlock item = reference.GetStructures()[j];
                    if (item is EnumTypeRecord)
                    {
                        EnumTypeRecord refClass = (EnumTypeRecord)item;

                        if (refClass.GetTypeId().GetClassName().Equals(StringDecoder.DecodeString(312980084)))
                        {
                            additionalInfo.SetBlendMode(PsdDescriptorConverter.ParseColorSpace(refClass));
                            numFields++;
                        }
                    }

                    if (item is UnitValue2)
                    {
                        UnitValue2 refEnum = (UnitValue2)item;

                        if (refEnum.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312980267)))
                        {
                            // The stored value is scaled by 1/100: 75 becomes 0.75.
                            additionalInfo.SetOpacity(refEnum.GetValue() / 100.0);
                            numFields++;
                        }
                    }

                    if (item is ClassDefinition)
                    {
                        ClassDefinition refProperty = (ClassDefinition)item;
                        if (refProperty.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312975246)))
                        {
                            KeyedStreamBlock[] subItems = refProperty.GetStructures();

                            // -1 marks a component not yet seen. The colour is set only when all
                            // three are present.
                            int red = -1;
                            int green = -1;
                            int blue = -1;
                            for (int z = 0; z < subItems.Length; z++)
                            {
                                KeyedStreamBlock subItem = subItems[z];
                                if (subItem is NumericAttribute)
                                {
                                    var dwordItem = (NumericAttribute)subItem;

                                    string keyName = dwordItem.GetKeyName().GetClassName();
                                    if (keyName == StringDecoder.DecodeString(312975001))
                                    {
                                        red = (int)dwordItem.GetValue();
                                    }
                                    else if (keyName == StringDecoder.DecodeString(312975020))
                                    {
                                        green = (int)dwordItem.GetValue();
                                    }
                                    else if (keyName == StringDecoder.DecodeString(312975011))
                                    {
                                        blue = (int)dwordItem.GetValue();
                                    }
                                }
                            }

                            if (red != -1 && green != -1 && blue != -1)
                            {
                                // Alpha is always 255.
                                additionalInfo.SetEffectColor(Color.FromArgb(255, red, green, blue));
                                numFields++;
                            }
                        }
                    }
                }

                // Overwritten for each class item, so the last one decides. It is true only for
                // exactly three counted fields.
                additionalInfo.HasValidFields = numFields == 3;
            }

            // Manual fallback: reads the key and a 4-byte type tag, then a payload whose size
            // depends on the tag.
            if (descriptor == null)
            {
                var nameDef = new ClassIdentifier(PsdIoHelpers.ReadLengthPrefixedBlock(container));
                tag = PsdIoHelpers.ReadBytes(container, 4);
                int next_type = ByteOrderConverter.ReadInt32BigEndian(tag, 0);
                EncodingHelper.GetEncodingByName(StringDecoder.DecodeString(312534038)).GetString(tag);
                if (next_type == 0x74647461)
                {
                    var nextInfo = new BinaryDataItem(nameDef);
                    tag = PsdIoHelpers.ReadBytes(container, 4);
                    int return_size = ByteOrderConverter.ReadInt32BigEndian(tag, 0);
                    // Rejects lengths that are negative or beyond the remaining stream.
                    if (return_size < 0 || return_size > container.Stream.Length - container.Position)
                    {
                        throw new PsdImageException("The data length is out of range.");
                    }
                    nextInfo.SetData(PsdIoHelpers.ReadBytes(container, return_size));
                    descriptor = nextInfo;
                }
                else if (next_type == 0x4f626a63)
                {
                    // Nested objects are read recursively into the same result, so their fields
                    // merge with the outer ones.
                    ReadDescriptor(container, out var subName, out var subNameDefinition, ref additionalInfo);
                }
                else if (next_type == 0x626f6f6c)
                {
                    var nextInfo = new KeyedDataBlock(nameDef, next_type);
                    // This type carries a single payload byte.
                    nextInfo.SetData(PsdIoHelpers.ReadBytes(container, 1));
                    descriptor = nextInfo;
                }
                else
                {
                    // Other types consume only the key and the type tag.
                    descriptor = new KeyedDataBlock(nameDef, next_type);
                }

                if (descriptor != null)
                {
                    additionalInfo.AddStructure(descriptor);
                }
            }
        }
    }
}
