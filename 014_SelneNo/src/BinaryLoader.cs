/*
 * Recognises a section by its leading signature and loads it as a BinaryDataItem. The item's data
 * is a block read straight after the section header, prefixed by a big-endian Int32 length.
 */
using SelneNo;

[Tag]
internal sealed class BinaryLoader : PsdFormatHandler3
{
    private const int SectionSignature = 1952740449;

    public override bool IsValidStream(StreamContainer streamContainer)
    {
        return IsSignatureValid(streamContainer, SectionSignature);
    }

    public override KeyedStreamBlock LoadImage(StreamContainer streamContainer)
    {
        BinaryDataItem imageBox = new BinaryDataItem(ReadSection(streamContainer, typeof(BinaryDataItem), SectionSignature));
        // The length is checked against the bytes left in the stream, so a negative or oversized
        // prefix throws before any bytes are read.
        int length = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(streamContainer, 4), 0);
        if (length < 0 || length > streamContainer.Length - streamContainer.Position)
        {
            throw new SelneNo.CoreExceptions.FrameworkException("Section data length " + length + " is out of range.");
        }

        imageBox.SetData(PsdIoHelpers.ReadBytes(streamContainer, length));

        return imageBox;
    }
}
