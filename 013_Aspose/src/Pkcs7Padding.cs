/// <summary>
/// Applies and checks PKCS#7-style padding. Read(output, position) fills each byte from position to
/// the end with the count of those bytes, so 3 free bytes become 03 03 03, and returns that count.
/// Read(input) takes the last byte n, rejects n outside 1..length or any differing byte among the
/// last n, and returns n.
/// </summary>
internal sealed class Pkcs7Padding : IByteReader
{
    public Pkcs7Padding()
    {
    }

    public void sKiFd()
    {
    }

    public string GetName()
    {
        string s = StringTable.d(2013326394);
        return s;
    }

    public int Read(byte[] output, int position)
    {
        byte num = (byte)(output.Length - position);
        for (; position < output.Length; position++)
        {
            output[position] = num;
        }
        return num;
    }

    public int Read(byte[] input)
    {
        int num = input[input.Length - 1];
        if (num < 1 || num > input.Length)
        {
            throw new PaddingException(StringTable.d(2013326382));
        }
        for (int i = 1; i <= num; i++)
        {
            if (input[input.Length - i] != num)
            {
                throw new PaddingException(StringTable.d(2013326382));
            }
        }
        return num;
    }
}
