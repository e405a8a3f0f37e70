/*
 * Reads delimited byte blocks from a CharReader supplied through SetSource. SetSource must be
 * called before Position, HasMore or ReadBlock. ReadBlock collects bytes until IsTerminator
 * accepts the last value, and trims the final byte when CharReader.cdvo(num) is true. It wraps the
 * bytes with the settings in an mpm, then moves the reader's position forward by two.
 */
using System;

internal sealed class TokenReader
{
    internal long Position()
    {
        return reader.cdvo();
    }

    internal void Position(long value)
    {
        reader.cdvo(value);
    }

    internal bool HasMore()
    {
        return reader.cdvq();
    }

    private mpm ReadBlock()
    {
        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
        if (reader.cdvz())
        {
            CharReader current = reader;
            current.cdvo(current.cdvo() + 1);
        }
        int num;
        do
        {
            num = reader.cdvu();
            if (num != -1)
            {
                memoryStream.WriteByte((byte)num);
            }
        }
        while (!IsTerminator(num));
        if (CharReader.cdvo(num))
        {
            memoryStream.SetLength(memoryStream.Length - 1);
        }
        mpm block = new mpm(memoryStream, settings);
        CharReader source = reader;
        source.cdvo(source.cdvo() + 2);
        return block;
    }

    /// <summary>
    /// End of input (-1) always ends a block, and is never written to the stream. A byte of 10 or
    /// 32 ends the block only when the reader's check against the table string succeeds; every
    /// other byte continues it.
    /// </summary>
    private bool IsTerminator(int value)
    {
        if (value == -1)
        {
            return true;
        }
        switch (value)
        {
            case 10:
            case 32:
                if (!reader.cdvo(StringTable.cgza(1246908413), false, true))
                {
                    return false;
                }
                break;
            default:
                return false;
        }
        return true;
    }

    public TokenReader(IServiceProvider serviceProvider, xeu settings)
    {
        this.serviceProvider = serviceProvider;
        this.settings = settings;
    }

    public void SetSource(CharReader dataReader)
    {
        reader = dataReader;
    }

    private readonly IServiceProvider serviceProvider;

    private readonly xeu settings;

    private CharReader reader;

    private uint state;
}
