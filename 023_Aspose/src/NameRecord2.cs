/*
 * Holds a pair of 16-bit identifiers and an owning options object, and encodes single characters
 * according to that pair. The pair (3, 4) converts the character into a named encoding, with
 * CharEncoder as the fallback when that encoding is unavailable. Any other pair yields the
 * character's two raw bytes. Writing and data output are empty virtual hooks.
 */
using System;
using System.Text;

internal class NameRecord2
{
    private ushort _tag;
    private ushort _size;
    private CodecOptions _parent;

    internal NameRecord2(CodecOptions parent)
    {
        _parent = parent;
    }

    internal NameRecord2(ushort tag, ushort size, CodecOptions parent) : this(parent)
    {
        _tag = tag;
        _size = size;
    }

    internal CodecOptions GetOwner()
    {
        return _parent;
    }

    public ushort GetPlatformId()
    {
        return _tag;
    }

    public void SetPlatformId(ushort value)
    {
        _tag = value;
    }

    public ushort GetEncodingId()
    {
        return _size;
    }

    public void SetEncodingId(ushort value)
    {
        _size = value;
    }

    internal virtual void WriteTo(RecordWriter6 writer)
    {
    }

    internal virtual void GetData(out byte[] toWrite, out uint crc)
    {
        toWrite = new byte[0];
        crc = 0;
    }

    internal bool IsNotUnicode()
    {
        // True for every pair except platform 3 with encoding 4, the only pair EncodeChar converts
        // through a named encoding.
        return (_tag != 3) || (_size != 4);
    }

    internal byte[] EncodeChar(char c)
    {
        if (_tag == 3 && _size == 4)
        {
            Encoding? enc = null;
            try
            {
                enc = Encoding.GetEncoding(ResourceStrings.GetString(-1405742630));
            }
            catch (ArgumentException)
            {
                return CharEncoder.EncodeChar(c);
            }

            var source = Encoding.Unicode.GetBytes(new char[] { c });

            return Encoding.Convert(Encoding.Unicode, enc, source);
        }
        // BitConverter uses the machine's byte order, so on a little-endian host 'A' gives 0x41
        // 0x00.
        return BitConverter.GetBytes((short)c);
    }

    public virtual void SetIds(ushort platformId, ushort encodingId)
    {
    }

    public virtual int GetOffset(int value)
    {
        return 0;
    }
}
