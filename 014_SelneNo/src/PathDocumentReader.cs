using System.Collections.Generic;
using SelneNo;

/// <summary>
/// Reads the warped text resource of a layered image.
/// </summary>
[Tag]
internal sealed class PathDocumentReader : IStreamProbe
{
    /// <summary>
    /// The "8BIM" signature.
    /// </summary>
    private const int ResourceSignature = 0x3842494D;

    /// <summary>
    /// The "TySh" key.
    /// </summary>
    private const int TypeToolKey = 0x54795368;

    #region Public methods

    /// <summary>
    /// Determines whether the stream starts with the warped text resource header.
    /// </summary>
    /// <param name="data">Byte data stream to check.</param>
    /// <param name="size">The resource size.</param>
    /// <returns>True if data represents the warped text resource.</returns>
    public bool IsValidHeader(StreamContainer data, int size)
    {
        bool isTypeToolResource = false;
        byte[] headerbytes = new byte[8];
        // Reading the header consumes 8 bytes. On a short read the result stays false.
        if (data.Read(headerbytes) == 8)
        {
            int signature = ByteOrderConverter.ReadInt32BigEndian(headerbytes, 0);
            int key = ByteOrderConverter.ReadInt32BigEndian(headerbytes, 4);
            isTypeToolResource = signature == ResourceSignature && key == TypeToolKey;
        }

        return isTypeToolResource;
    }

    /// <summary>
    /// Reads the warped text resource.
    /// </summary>
    /// <param name="data">Byte data stream to read.</param>
    /// <param name="size">The resource size.</param>
    /// <returns>Warped text descriptor.</returns>
    public ResourceBase ReadHeader(StreamContainer data, int size)
    {
        // Skips the 8-byte signature and key, so the stream is expected to be positioned at the
        // signature.
        data.Seek(8L, SeekOrigin.Current);

        // Skip the 4-byte length.
        byte[] buffer = PsdIoHelpers.ReadBytes(data, 4L);

        // The final 4-byte alignment is measured from this point, just after the length field.
        long dataStart = data.Position;

        var descriptor = new WarpedTextDescriptor(new ClassIdentifier(0), new ClassIdentifier(0));

        // The 56 bytes hold a 2-byte version, six 8-byte doubles at offsets 2–49, the text version
        // at 50 and the descriptor version at 52.
        buffer = PsdIoHelpers.ReadBytes(data, 56L);
        descriptor.SetVersion(ByteOrderConverter.ReadInt16BigEndian(buffer, 0));

        double[] transform = new double[6];
        // Each element is a big-endian double at 2 + index * 8, so index 5 starts at offset 42.
        for (int index = 0; index < 6; index++)
        {
            transform[index] = ByteOrderConverter.ReadDoubleBigEndian(buffer, 2 + index * 8);
        }

        descriptor.SetTransformMatrix(transform);
        descriptor.SetTextVersion(ByteOrderConverter.ReadInt16BigEndian(buffer, 50));
        descriptor.SetDescriptorVersion(ByteOrderConverter.ReadInt32BigEndian(buffer, 52));

        string className;
        ClassIdentifier classId;
        descriptor.SetItems(ReadDescriptorItems(data, out className, out classId));
        descriptor.SetClassName(className);
        descriptor.SetClassId(classId);

        // These 6 bytes hold a 2-byte warp version followed by a 4-byte warp descriptor version.
        buffer = PsdIoHelpers.ReadBytes(data, 6L);
        descriptor.SetWarpVersion(ByteOrderConverter.ReadInt16BigEndian(buffer, 0));
        descriptor.SetWarpDescriptorVersion(ByteOrderConverter.ReadInt32BigEndian(buffer, 2));
        descriptor.SetWarpItems(ReadDescriptorItems(data, out className, out classId));
        descriptor.SetWarpClassName(className);
        descriptor.SetWarpClassId(classId);

        // Four big-endian Int32 values follow. The fourth is stored through SetReserved.
        buffer = PsdIoHelpers.ReadBytes(data, 16L);
        descriptor.SetLeft(ByteOrderConverter.ReadInt32BigEndian(buffer, 0));
        descriptor.SetTop(ByteOrderConverter.ReadInt32BigEndian(buffer, 4));
        descriptor.SetRight(ByteOrderConverter.ReadInt32BigEndian(buffer, 8));
        descriptor.SetReserved(ByteOrderConverter.ReadInt32BigEndian(buffer, 12));

        // Pads to a multiple of 4 bytes counted from dataStart; for example, 70 bytes read skips 2
        // more.
        if ((data.Position - dataStart) % 4L != 0L)
        {
            data.Seek(4L - (data.Position - dataStart) % 4L, SeekOrigin.Current);
        }

        return descriptor;
    }

    #endregion

    #region Static methods

    /// <summary>
    /// Reads the items of a descriptor.
    /// </summary>
    /// <param name="data">Data to read.</param>
    /// <param name="className">The descriptor class name.</param>
    /// <param name="classId">The descriptor class identifier.</param>
    /// <returns>Descriptor items.</returns>
    private static KeyedStreamBlock[] ReadDescriptorItems(StreamContainer data, out string className, out ClassIdentifier classId)
    {
        // The class name and class id come before the item count, in the same order as in the
        // stream.
        className = PsdIoHelpers.ReadSwappedUnicodeString(data);
        classId = new ClassIdentifier(PsdIoHelpers.ReadLengthPrefixedBlock(data));
        byte[] buffer = PsdIoHelpers.ReadBytes(data, 4L);

        var items = new List<KeyedStreamBlock>();
        // A zero or negative count yields an empty array.
        int itemCount = ByteOrderConverter.ReadInt32BigEndian(buffer, 0);
        for (int index = 0; index < itemCount; index++)
        {
            KeyedStreamBlock item = FormatHandlerRegistry2.LoadImage(data.Stream);
            if (item == null)
            {
                // When LoadImage gives null, the item is read as a key followed by a big-endian
                // Int32 value.
                var key = new ClassIdentifier(PsdIoHelpers.ReadLengthPrefixedBlock(data));
                buffer = PsdIoHelpers.ReadBytes(data, 4L);
                int value = ByteOrderConverter.ReadInt32BigEndian(buffer, 0);
                item = new KeyedDataBlock(key, value);
            }

            items.Add(item);
        }

        return items.ToArray();
    }

    #endregion
}
