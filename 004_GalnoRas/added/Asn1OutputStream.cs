using System;
using System.IO;

/// <summary>
/// Writes encodable objects to the underlying stream in DER: identifier octets, a definite
/// length, then the contents.
/// </summary>
internal class Asn1OutputStream : Stream
{
    private readonly Stream output;

    public Asn1OutputStream(Stream output)
    {
        this.output = output;
    }

    public override bool CanRead => false;

    public override bool CanSeek => false;

    public override bool CanWrite => true;

    public override long Length => throw new NotSupportedException();

    public override long Position
    {
        get => throw new NotSupportedException();
        set => throw new NotSupportedException();
    }

    public override void Flush() => output.Flush();

    public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();

    public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

    public override void SetLength(long value) => throw new NotSupportedException();

    public override void Write(byte[] buffer, int offset, int count) => output.Write(buffer, offset, count);

    public override void WriteByte(byte value) => output.WriteByte(value);

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            output.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Short form below 128, otherwise 0x80 plus the count of the big-endian length bytes.
    /// </summary>
    private void WriteLength(int length)
    {
        if (length < 128)
        {
            WriteByte((byte)length);
            return;
        }
        int size = 1;
        uint rest = (uint)length;
        while ((rest >>= 8) != 0)
        {
            size++;
        }
        WriteByte((byte)(size | 0x80));
        for (int shift = (size - 1) * 8; shift >= 0; shift -= 8)
        {
            WriteByte((byte)(length >> shift));
        }
    }

    /// <summary>
    /// Tag numbers from 31 up take the high-tag form: 0x1F, then base-128 digits, high bit set on all but the last.
    /// </summary>
    private void WriteTag(int flags, int tagNo)
    {
        if (tagNo < 31)
        {
            WriteByte((byte)(flags | tagNo));
            return;
        }
        WriteByte((byte)(flags | 0x1F));
        byte[] digits = new byte[5];
        int pos = digits.Length;
        digits[--pos] = (byte)(tagNo & 0x7F);
        while (tagNo > 127)
        {
            tagNo >>= 7;
            digits[--pos] = (byte)((tagNo & 0x7F) | 0x80);
        }
        Write(digits, pos, digits.Length - pos);
    }

    internal void WriteEncoded(int tag, byte[] bytes)
    {
        agfu(tag, bytes, 0, bytes.Length);
    }

    internal void WriteEncoded(int flags, int tagNo, byte[] bytes)
    {
        WriteTag(flags, tagNo);
        WriteLength(bytes.Length);
        Write(bytes, 0, bytes.Length);
    }

    internal void agfu(int tag, byte[] bytes)
    {
        WriteEncoded(tag, bytes);
    }

    internal void agfu(int tag, byte[] bytes, int offset, int length)
    {
        WriteByte((byte)tag);
        WriteLength(length);
        Write(bytes, offset, length);
    }

    /// <summary>
    /// Writes an ASN.1 NULL (tag 5, no contents).
    /// </summary>
    internal void agfu()
    {
        WriteByte(5);
        WriteByte(0);
    }

    public void WriteObject(AsnEncodable obj)
    {
        if (obj == null)
        {
            agfu();
            return;
        }
        obj.GetContent().WriteTo(this);
    }

    public virtual void VisitObject(object obj)
    {
        if (obj == null || obj is AsnEncodable)
        {
            WriteObject((AsnEncodable)obj);
            return;
        }
        throw new IOException("object not Asn1Encodable");
    }

    public virtual void AddObject(object obj)
    {
        VisitObject(obj);
    }
}
