using System.Collections.Generic;
using SelneNo;

/// <summary>
/// Reader for records that start with a signed header.
/// </summary>
[Label]
internal abstract class RecordHeaderReaderBase
    : ImageLoaderBase
{
    /// <summary>
    /// Gets the expected record identifier.
    /// </summary>
    /// <returns>Returns <see cref="int"/>.</returns>
    internal abstract int ExpectedDataLength();

    /// <summary>
    /// Creates the record to fill.
    /// </summary>
    /// <returns>Returns <see cref="PsdAdjustmentLayer"/>.</returns>
    internal abstract PsdAdjustmentLayer CreateRecord();

    /// <summary>
    /// Whether this instance can process the specified input stream.
    /// </summary>
    /// <param name="inputStream">The input stream.</param>
    /// <param name="setStyle">Whether to set style or not.</param>
    /// <returns>Returns <see cref="bool"/>.</returns>
    public bool CanRead(StreamContainer inputStream, int setStyle)
    {
        bool result = false;
        var temStreamBuf = new byte[8];
        if (inputStream.Read(temStreamBuf) == 8)
        {
            int styleId = BigEndianConverter.ReadBigEndianInt32(temStreamBuf, 0);
            int objectType = BigEndianConverter.ReadBigEndianInt32(temStreamBuf, 4);
            result = (styleId == 0x3842494D) && (this.ExpectedDataLength() == objectType);
        }

        return result;
    }

    /// <summary>
    /// Processes the specified input stream.
    /// </summary>
    /// <param name="inputStream">The input stream.</param>
    /// <param name="setStyle">Whether to set style or not.</param>
    /// <returns>Returns <see cref="ImageHeaderBase"/>.</returns>
    public ImageHeaderBase ReadRecord(StreamContainer inputStream, int setStyle)
    {
        inputStream.Seek(8, SeekOrigin.Current);
        byte[] tempBuffer = PsdStrings.ReadBytes(inputStream, 4);
        BigEndianConverter.ReadBigEndianUInt32(tempBuffer, 0);

        long startPos = inputStream.Position;
        var value = this.CreateRecord();

        tempBuffer = PsdStrings.ReadBytes(inputStream, 8);
        PsdLayerBase.RequireEqual(
            PsdStrings.DecodeAscii(tempBuffer, 0, 4),
            "CPOL",
            "Invalid CPOL signature");
        value.Depth(BigEndianConverter.ReadBigEndianInt32(tempBuffer, 4));
        PsdLayerBase.RequireEqual(value.GetFrameCount(), 4, "Prop. CIdType has invalid length!");

        tempBuffer = PsdStrings.ReadBytes(inputStream, 4);
        value.SetPixelBits(BigEndianConverter.ReadBigEndianInt32(tempBuffer, 0));
        PsdLayerBase.RequireEqual(value.GetPixelBits(), 16, "Prop. CdrFontStyle has invalid length!");

        // extra data:
        string tagString;
        PrefixedValue prefixedValue;
        value.SetFrames(ReadEntries(inputStream, out tagString, out prefixedValue));
        value.SetLabel(tagString);
        value.SetNameValue(prefixedValue);

        if (((inputStream.Position - startPos) % 4) != 0)
        {
            inputStream.Seek(4 - ((inputStream.Position - startPos) % 4), SeekOrigin.Current);
        }

        return value;
    }

    /// <summary>
    /// Reads the label, the name value and the entries that follow them.
    /// </summary>
    /// <param name="inputStream">The input stream.</param>
    /// <param name="tagString">The label read.</param>
    /// <param name="prefixedValue">The name value read.</param>
    /// <returns>Returns the entries read.</returns>
    internal static WmfObjectBase[] ReadEntries(StreamContainer inputStream, out string tagString, out PrefixedValue prefixedValue)
    {
        tagString = PsdStrings.ReadUtf16String(inputStream);
        prefixedValue = new PrefixedValue(PsdStrings.ReadLengthPrefixedBytes(inputStream));
        byte[] countBuffer = PsdStrings.ReadBytes(inputStream, 4);
        var entries = new List<WmfObjectBase>();
        int count = BigEndianConverter.ReadBigEndianInt32(countBuffer, 0);
        for (int i = 0; i < count; i++)
        {
            WmfObjectBase entry = LayerReader.TryReadEntry(inputStream.Stream);
            if (entry == null)
            {
                var key = new PrefixedValue(PsdStrings.ReadLengthPrefixedBytes(inputStream));
                int itemValue = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(inputStream, 4), 0);
                entry = new ChunkItem(key, itemValue);
            }

            entries.Add(entry);
        }

        return entries.ToArray();
    }
}
