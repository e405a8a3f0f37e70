/// <summary>
/// Encodes and decodes byte ranges into an output array at an offset, each returning an int, with
/// argument-free maximum counts for sizing that output.
/// </summary>
internal interface IByteTranscoder
{
    int GetEncodedMaxCharCount();

    int EncodeBytes(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset);

    int GetDecodedMaxByteCount();

    int DecodeChars(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset);
}
