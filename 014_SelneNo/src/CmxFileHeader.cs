/*
 * Holds eight header values and writes them to a stream as big-endian integers and Pascal strings,
 * with GetEncodedSize giving the byte count in advance. Accessor names differ from the fields they
 * wrap: GetVersion reads language, GetTitle reads applicationCode, and so on. Because WriteTo goes
 * through the accessors, values are written in field declaration order.
 */
using SelneNo;

[Tag]
internal sealed class CmxFileHeader
{
    private short language;
    private int sourceOs;
    private string applicationCode;
    private string serialNumber;
    private string licenseNumber;
    private short licenseFlags;
    private int expDate;
    private int minVersion;

    public short GetVersion() => language;

    public void SetVersion(short value) => language = value;

    public int GetId() => sourceOs;

    public void SetId(int value) => sourceOs = value;

    public string GetTitle() => applicationCode;

    public void SetTitle(string value) => applicationCode = value;

    public string GetAuthor() => serialNumber;

    public void SetAuthor(string value) => serialNumber = value;

    public string GetComment() => licenseNumber;

    public void SetComment(string value) => licenseNumber = value;

    public short GetChecksum() => licenseFlags;

    public void SetChecksum(short value) => licenseFlags = value;

    public int GetWidth() => expDate;

    public void SetWidth(int value) => expDate = value;

    public int GetHeight() => minVersion;

    public void SetHeight(int value) => minVersion = value;

    /// <summary>
    /// The 6 covers the short and int written before the strings, and the 10 covers the short and
    /// two ints written after them. The three Pascal strings in between are the ones WriteTo emits,
    /// summed in a different order with the same total.
    /// </summary>
    public int GetEncodedSize()
    {
        return
            6 + PsdIoHelpers.GetPascalStringSize(serialNumber) + PsdIoHelpers.GetPascalStringSize(applicationCode) +
            PsdIoHelpers.GetPascalStringSize(licenseNumber) + 10;
    }

    /// <summary>
    /// A null stream is rejected before any byte is written, so the output is never left partly
    /// written by this check.
    /// </summary>
    public void WriteTo(StreamContainer stream)
    {
        if (stream == null) throw new System.ArgumentNullException("stream");

        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(GetVersion()));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetId()));
        PsdIoHelpers.WritePascalString(stream, GetTitle());
        PsdIoHelpers.WritePascalString(stream, GetAuthor());
        PsdIoHelpers.WritePascalString(stream, GetComment());
        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(GetChecksum()));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetWidth()));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(GetHeight()));
    }
}
