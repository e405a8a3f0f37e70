/*
 * Keeps a text value as UTF-16 payload bytes in an image header record. It reports fixed signature
 * and version numbers and uses the payload length as the flags value.
 */
using SelneNo;

[ConfigurationAttribute(FormatKind.Binary)]
[LabelAttribute]
internal sealed class TextDataRecord : ImageHeaderBase
{
    /// <summary>
    /// Null until text or bytes are set; GetFlags then reports 0.
    /// </summary>
    [SerializedAttribute]
    private byte[] _payload;

    [DefaultConstructorAttribute]
    public TextDataRecord()
    {
    }

    internal TextDataRecord(string a)
    {
        this.SetText(a);
    }

    public string GetText()
    {
        return PsdStrings.ReadUtf16String(this._payload);
    }

    public void SetText(string a)
    {
        this._payload = PsdStrings.EncodeUnicodeString(a);
    }

    public override int GetSignature()
    {
        return 943868237;
    }

    public override int GetVersion()
    {
        return 1819635305;
    }

    /// <summary>
    /// Returns the payload's byte count, or 0 when there is no payload.
    /// </summary>
    public override int GetFlags()
    {
        int num = 0;
        if (this._payload != null)
        {
            num += this._payload.Length;
        }
        return num;
    }

    public override int GetReserved()
    {
        return 0;
    }

    internal byte[] GetPayloadBytes()
    {
        return this._payload;
    }

    internal void SetPayloadBytes(byte[] a)
    {
        this._payload = a;
    }

    /// <summary>
    /// Writes the signature and then the raw payload bytes into the container.
    /// </summary>
    public override void ReadFields(StreamContainer a, int b)
    {
        this.WriteSignature(a);
        a.Write(this._payload);
    }
}
