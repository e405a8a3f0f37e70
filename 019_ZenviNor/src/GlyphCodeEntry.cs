/*
 * Holds a pair of 16-bit codes, the DataBlockWriter that owns them and empty virtual hooks. The
 * pair (3, 4) is handled apart: NeedsEncoding reports false for it, and EncodeCharacter converts
 * the value as one UTF-16 character into a named text encoding. Any other pair yields the value's
 * low 16 bits as two bytes.
 */
using System;

internal class GlyphCodeEntry
{
    private ushort firstCode;

    private ushort secondCode;

    private DataBlockWriter codec;

    public GlyphCodeEntry(DataBlockWriter owner)
    {
        codec = owner;
    }

    public GlyphCodeEntry(ushort firstCode, ushort secondCode, DataBlockWriter owner)
        : this(owner)
    {
        this.firstCode = firstCode;
        this.secondCode = secondCode;
    }

    internal DataBlockWriter GetCodec()
    {
        return codec;
    }

    public ushort GetFirstCode()
    {
        return firstCode;
    }

    public void SetFirstCode(ushort value)
    {
        firstCode = value;
    }

    public ushort GetSecondCode()
    {
        return secondCode;
    }

    public void SetSecondCode(ushort value)
    {
        secondCode = value;
    }

    internal virtual void VisitBlock(EndianBinaryReader reader)
    {
    }

    internal virtual void VisitObject(BinaryPayloadWriter3 writer)
    {
    }

    internal virtual void VisitPair(ushort row, ushort column)
    {
    }

    /// <summary>
    /// The base implementation resolves nothing and returns null.
    /// </summary>
    internal virtual EncodingTable ResolveReference(SparseTable table)
    {
        return null;
    }

    internal bool NeedsEncoding()
    {
        if (firstCode == 3 && secondCode == 4)
        {
            return false;
        }
        return true;
    }

    internal byte[] EncodeCharacter(int modelSpaceHandle)
    {
        // Converting to a code page can give one or more bytes. The other branch always gives two
        // bytes, in the machine's byte order, since BitConverter is used.
        if (firstCode == 3 && secondCode == 4)
        {
            System.Text.Encoding encoding = EncodingHelper.GetEncoding(ResourceStrings2.GetString(-923321126));
            byte[] bytes = System.Text.Encoding.Unicode.GetBytes(new char[1]
            {
                (char)modelSpaceHandle
            });
            return System.Text.Encoding.Convert(System.Text.Encoding.Unicode, encoding, bytes);
        }
        return BitConverter.GetBytes((short)modelSpaceHandle);
    }

    /// <summary>
    /// The base class returns 0 whatever the input.
    /// </summary>
    public virtual int GetAlignedValue(int value)
    {
        return 0;
    }
}
