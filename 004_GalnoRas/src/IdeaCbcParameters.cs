/*
 * Carries an optional IV octet object. It is built from raw bytes or, through Create, from a
 * decoded sequence, and GetContent writes it back as a DER sequence.
 */
using System;
using System.Collections.Generic;

internal sealed class IdeaCbcParameters : AsnEncodable
{
    internal DerOctets2 iv;
    public IdeaCbcParameters(byte[] iv) { this.iv = new BinaryPartWriter(iv); }
    private IdeaCbcParameters(EncodableSequence sequence)
    {
        // A sequence with any count other than one leaves iv null. GetBytes5 then returns null and
        // GetContent emits an empty sequence.
        if (sequence.GetCount() == 1)
        {
            this.iv = (DerOctets2)sequence[0];
        }
    }
    /// <summary>
    /// Returns an existing instance unchanged, wraps a sequence, and throws ArgumentException for
    /// anything else, null included.
    /// </summary>
    public static IdeaCbcParameters Create(object value)
    {
        if (value is IdeaCbcParameters)
        {
            return (IdeaCbcParameters)value;
        }
        if (value is EncodableSequence)
        {
            return new IdeaCbcParameters((EncodableSequence)value);
        }
        throw new System.ArgumentException("unknown object in IDEACBCPar factory");
    }
    public byte[] GetBytes5()
    {
        if (this.iv != null)
        {
            return this.iv.GetEncoded();
        }
        return null;
    }
    public override PdfObject GetContent()
    {
        var items = new ItemList(new AsnEncodable[0]);
        if (this.iv != null)
        {
            items.AddRange(new AsnEncodable[] { this.iv });
        }
        return new DerSequence(items);
    }
}
