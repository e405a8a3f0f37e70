/*
 * A short code paired with a non-empty byte array, each checked by ArrayHelper in the constructor.
 * WriteTo writes the code and then the data; ReadFrom reads them back in that order and goes
 * through the constructor, so values read from a stream are checked too.
 */
using System;
using System.IO;

internal sealed class SizedPayload
{
    private readonly short code;

    private readonly byte[] data;

    public SizedPayload(short code, byte[] data)
    {
        if (!ArrayHelper.awyg(code))
        {
            throw new ArgumentException(StringTable2.Lookup(-2077844548), StringTable2.Lookup(-2077844520));
        }

        if (data == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077844523));
        }

        if (data.Length < 1 || !ArrayHelper.awyj(data.Length))
        {
            throw new ArgumentException(StringTable2.Lookup(-2077844542), StringTable2.Lookup(-2077844965));
        }

        this.code = code;
        this.data = data;
    }

    /// <summary>
    /// Returns the stored array itself, so changes made through it, or through the caller's
    /// original array, are seen by WriteTo.
    /// </summary>
    public byte[] GetData()
    {
        return data;
    }

    public short GetCode()
    {
        return code;
    }

    public void WriteTo(Stream stream)
    {
        ArrayHelper.awyf(code, stream);
        ArrayHelper.awyg(data, stream);
    }

    public static SizedPayload ReadFrom(Stream stream)
    {
        short code = ArrayHelper.awyf(stream);
        byte[] data = ArrayHelper.awyg(stream, 1);
        return new SizedPayload(code, data);
    }
}
