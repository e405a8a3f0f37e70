/*
 * Recognises a data stream by two big-endian 32-bit words at its start. It loads the stream by
 * reading a length-prefixed block after those words and passing it to kur.
 */
using SelneNo;

[Label]
internal sealed class SignatureFormatHandler : ImageLoaderBase
{
    public SignatureFormatHandler()
    {
    }

    public bool HasSignature(global::SelneNo.StreamContainer dataStreamContainer, int allowedHeaderSize)
    {
        bool result = false;
        byte[] tmpBytes = new byte[8];
        // If fewer than eight bytes are read, there is no match.
        if (dataStreamContainer.Read(tmpBytes) == 8)
        {
            int iden1 = BigEndianConverter.ReadBigEndianInt32(tmpBytes, 0);
            int iden2 = BigEndianConverter.ReadBigEndianInt32(tmpBytes, 4);
            result = (iden1 == 943868237) && (iden2 == 1987276147);
        }

        return result;
    }

    public ImageHeaderBase LoadImage(global::SelneNo.StreamContainer dataStreamContainer, int allowedHeaderSize)
    {
        dataStreamContainer.Seek(8L, SelneNo.SeekOrigin.Begin);
        var headersLength = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(dataStreamContainer, 4L), 0);
        // The length must fit in what remains after the 4-byte field. In a 100-byte stream at
        // position 12, up to 88 is accepted, and negative values are rejected.
        if (headersLength < 0 || headersLength > dataStreamContainer.Length - dataStreamContainer.Position)
        {
            throw new System.IO.InvalidDataException("The payload length is out of range.");
        }

        return new kur(PsdStrings.ReadBytes(dataStreamContainer, headersLength));
    }
}
