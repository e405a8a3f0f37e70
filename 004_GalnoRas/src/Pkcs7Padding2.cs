/// <summary>
/// Applies and checks PKCS7 padding. Write fills every byte from the offset to the end with the pad
/// count and returns it; for example, offset 13 in a 16-byte block writes three bytes of value 3.
/// WriteAll reads the last byte as the count, requires it to be between 1 and the length, checks
/// that many trailing bytes, and returns it.
/// </summary>
internal sealed class Pkcs7Padding2 : IByteBuffer
{
    public void Flush()
    {
    }

    public string GetName()
    {
        return "PKCS7";
    }

    public int Write(byte[] input, int offset)
    {
        byte code = (byte)(input.Length - offset);
        for (; offset < input.Length; offset++)
        {
            input[offset] = code;
        }
        return code;
    }

    public int WriteAll(byte[] input)
    {
        int count = input[input.Length - 1];
        if (count < 1 || count > input.Length)
        {
            throw new PaddingException("pad block corrupted");
        }
        for (int i = 1; i <= count; i++)
        {
            if (input[input.Length - i] != count)
            {
                throw new PaddingException("pad block corrupted");
            }
        }
        return count;
    }
}
