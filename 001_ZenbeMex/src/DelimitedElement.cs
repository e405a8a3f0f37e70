using System.Text;

#pragma warning disable 1591

internal abstract class DelimitedElement
{
    private readonly int mId;
    private readonly string mProgId;
    private readonly string mCookie;
    private int mPosition;

    internal abstract int ComputeLength();

    protected DelimitedElement(int clid, string progID, string cookie, int position)
    {
        mId = clid;
        mProgId = progID;
        mCookie = cookie;
        mPosition = position;
    }

    /// <summary>
    /// A position equal to the buffer length still counts as valid, meaning the value is appended
    /// at the end.
    /// </summary>
    internal bool IsPositioned(ByteBuffer dataWriter)
    {
        return mPosition >= 0 && mPosition <= dataWriter.GetLength();
    }

    /// <summary>
    /// Moves past a '&gt;' only when it comes before the next '&lt;'.
    /// </summary>
    internal void SkipToClose(ByteBuffer dataWriter)
    {
        int ind = dataWriter.IndexOf((byte)'<', mPosition);
        int ind2 = dataWriter.IndexOf((byte)'>', mPosition);
        if ((ind2 >= 0) && (ind2 < ind))
            mPosition = ind2 + 1;
    }

    internal void WriteValue(ByteBuffer dataWriter, Encoding encoding)
    {
        // Nothing is written when the position is outside the buffer.
        if (this.IsPositioned(dataWriter))
        {
            byte[] tmp = encoding.GetBytes(StringTable2.Lookup(-2076929320) + this.mCookie + StringTable2.Lookup(-2076929334));
            dataWriter.WriteBytes(mPosition, tmp);
        }
    }

    internal int GetCode()
    {
        return mId;
    }

    internal string GetLabel()
    {
        return mProgId;
    }

    internal string GetFormattedName()
    {
        return StringTable2.Lookup(-2076929339) + mCookie + StringTable2.Lookup(-2076873935);
    }
}
