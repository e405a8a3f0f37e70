/*
 * Holds an owner type, a version and a raw payload whose bytes are parsed as a document only when
 * asked. Equality and hashing use all three fields, and the payload is compared and hashed by
 * content. So two instances with equal bytes in separate arrays are equal and hash alike. ToBytes
 * returns the stored array itself, not a copy.
 */
using System.IO;

internal sealed class KeyedPayload2 : CodecBase2
{
    private MetafileDataType owner;

    private uint version;

    private byte[] payload;

    internal MetafileDataType GetOwner()
    {
        return this.owner;
    }

    internal void SetOwner(MetafileDataType value)
    {
        this.owner = value;
    }

    internal uint GetVersion()
    {
        return this.version;
    }

    internal void SetVersion(uint value)
    {
        this.version = value;
    }

    internal byte[] GetPayload()
    {
        return this.payload;
    }

    internal void SetPayload(byte[] value)
    {
        this.payload = value;
    }

    internal override RasterImage3 CreateEncoder()
    {
        // Each call parses the payload again through CreateDecoder, because no parsed result is
        // kept on the instance.
        return this.CreateDecoder().GetDocument();
    }

    internal override ImageLoaderBase CreateDecoder()
    {
        DocumentFile result = null;
        // If the payload is null, the MemoryStream constructor throws ArgumentNullException.
        using (MemoryStream stream = new MemoryStream(this.GetPayload()))
        {
            result = DocumentFile.Open(stream);
        }

        return result;
    }

    public override byte[] ToBytes()
    {
        return this.GetPayload();
    }

    protected bool IsEqualTo(KeyedPayload2 other)
    {
        // Owner and version are compared first, so a mismatch there skips the byte comparison.
        if (this.owner != other.owner)
        {
            return false;
        }

        if (this.version != other.version)
        {
            return false;
        }
        return TextLayout2.ArraysEqual<byte>(this.GetPayload(), other.GetPayload());
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if ((object)this == obj)
        {
            return true;
        }

        // Objects of any other runtime type are unequal, which makes the cast below safe to reach.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return this.IsEqualTo((KeyedPayload2)obj);
    }

    public override int GetHashCode()
    {
        // The multiply-xor with 397 combines the fields. The array part hashes the contents,
        // matching Equals, which compares contents.
        int result = ((int)this.owner * 397 ^ (int)this.version) * 397 ^ ArrayHelper.GetArrayHashCode(this.GetPayload());
        return result;
    }

    public override string ToString()
    {
        string result = string.Format(ResourceStrings2.GetString(-923730428), this.owner, this.version);

        return result;
    }

    internal override int GetKind()
    {
        // The result is eight plus the payload length. A 100-byte payload gives 108, and a null
        // payload gives 8.
        int result = 8;
        if (this.GetPayload() != null)
        {
            result += this.GetPayload().Length;
        }

        return result;
    }
}
