/// <summary>
/// Gives a byte array for each section of a block, and encodes and decodes through a Transform2.
/// </summary>
internal interface IByteSource
{
    byte[] GetHeader();

    byte[] GetFooter();

    byte[] GetPayload();

    byte[] GetChecksum();

    byte[] Encode(Transform2 transform);

    byte[] Decode(Transform2 transform);

    byte[] GetPadding();

    byte[] GetSignature();

    bool IsValid();
}
