/// <summary>
/// Byte writer with two finishing calls that write into an output slice and return an int.
/// </summary>
internal interface ExtendableDigest : ByteWriter3
{
    int FinishHash(byte[] output, int offset, int length);

    int ProcessFinal(byte[] output, int offset, int length);
}
