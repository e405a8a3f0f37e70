/*
 * Base for a name record that belongs to a RecordTable2 and carries a platform id and an encoding
 * id. Together the two ids decide how a single character is turned into bytes. The virtual read,
 * serialise, id and code-mapping members do nothing here or return empty or zero results, so a
 * subclass has to supply real behaviour.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;


internal class NameRecordBase
{
    private ushort platformId;

    private ushort encodingId;

    private RecordTable2 parent;

    internal NameRecordBase(ushort platformId, ushort encodingId, RecordTable2 parent) : this(parent)
    {
        this.platformId = platformId;
        this.encodingId = encodingId;
    }

    internal RecordTable2 GetParent()
    {
        return this.parent;
    }

    internal NameRecordBase(RecordTable2 a)
    {
        this.parent = a;
    }

    public ushort GetPlatformId()
    {
        return this.platformId;
    }

    public void SetPlatformId(ushort a)
    {
        this.platformId = a;
    }

    public ushort GetEncodingId()
    {
        return this.encodingId;
    }
    
    public void SetEncodingId(ushort a)
    {
        this.encodingId = a;
    }

    internal virtual void ReadFrom(BinaryStreamReader3 a)
    {
    }

    internal virtual void ToBytes(out byte[] a, out uint b)
    {
        // By default a record serialises to an empty array with a length of zero.
        a = new byte[0];
        b = 0u;
    }

    internal bool IsUnicodeEncoding()
    {
        // Only platform 3 with encoding 4 gives false; every other pair of ids counts as Unicode.
        return this.platformId != 3 || this.encodingId != 4;
    }

    internal byte[] EncodeChar(char a)
    {
        if (this.platformId == 3 && this.encodingId == 4)
        {
            // For platform 3 with encoding 4, the character's UTF-16 bytes are converted to the
            // encoding named by the resource string.
            Encoding encoding = Encoding.GetEncoding(ResourceStrings2.GetString(-923321126));
            byte[] bytes = Encoding.Unicode.GetBytes(new char[]
            {
                a
            });
            return Encoding.Convert(Encoding.Unicode, encoding, bytes);
        }
        // Any other ids give the two bytes of the character code, in the machine's byte order.
        return BitConverter.GetBytes((short)a);
    }

    public virtual void SetIds(ushort a, ushort b)
    {
    }

    public virtual int MapCode(int a)
    {
        return 0;
    }
}
