/*
 * Represents a PFX structure holding a version, an auth-safe content and optional MAC data. It is
 * built either from a decoded sequence or from its two parts, and GetContent encodes it back as a
 * BER sequence.
 */
using System;

internal sealed class PfxPdu : AsnEncodable
{
    private CompositeEffect authSafe;
    private MacData macData;
    public PfxPdu(EncodableSequence sequence)
    {
        var version = ((OctetStringWrapper)sequence[0]).ToBigInteger();
        // Only version 3 is accepted; any other value throws ArgumentException.
        if (version.IntValue() != 3)
        {
            throw new System.ArgumentException("wrong version for PFX PDU");
        }
        this.authSafe = CompositeEffect.Create(sequence[1]);
        // MAC data is read only when the sequence has exactly three elements; otherwise it stays
        // null.
        if (sequence.GetCount() == 3)
        {
            this.macData = MacData.GetInstance(sequence[2]);
        }
    }
    public PfxPdu(CompositeEffect authSafe, MacData macData)
    {
        this.authSafe = authSafe;
        this.macData = macData;
    }
    public CompositeEffect GetContent8()
    {
        return this.authSafe;
    }
    public MacData GetAttributes()
    {
        return this.macData;
    }
    public override PdfObject GetContent()
    {
        var items = new ItemList(new AsnEncodable[]
        {
            new OctetStringWrapper(3),
            this.authSafe,
        });
        // Null MAC data is left out, giving a two-element sequence.
        if (this.macData != null)
        {
            items.AddRange(new AsnEncodable[]
            {
                this.macData,
            });
        }
        return new BerSequence(items);
    }
}
