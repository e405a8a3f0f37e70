/*
 * Holds an ItemKey2 and an optional DocumentHandleBase, and converts between them and an ASN.1
 * sequence. The private constructor accepts a sequence of one or two elements. GetDataHandle
 * writes the same one- or two-element shape back, placing the bound in an rkb wrapper tagged 0.
 */
using System;

internal sealed class ReferenceRange
    : DocumentHandleBase
{
    private readonly ItemKey2 baseReference;
    private readonly DocumentHandleBase bound;

    private ReferenceRange(ValueList2 seq)
    {
        int count = seq.Count;

        // Any other element count throws ArgumentException with the count appended to the message.
        if (count < 1 || count > 2)
            throw new ArgumentException(StringTable.cgza(1246002690) + count, StringTable.cgza(1245982494));

        this.baseReference = ItemKey2.FromObject(seq[0]);
        if (seq.Count > 1)
            this.bound = ValueSource2.bqrl(seq[1], 128, 0).bqrs();
    }

    public ReferenceRange(
       ItemKey2 algorithm,
       DocumentHandleBase parameters)
    {
        // Only the first value is required; a null parameters leaves bound null, and GetDataHandle
        // then writes a single element.
        if (algorithm == null)
            throw new ArgumentNullException(StringTable.cgza(1245982475));

        this.baseReference = algorithm;
        this.bound = parameters;
    }

    public static ReferenceRange FromObject(object obj)
    {
        if (obj == null)
            return null;

        // An existing ReferenceRange is returned as it is, not copied.
        ReferenceRange range = obj as ReferenceRange;
        if (range != null)
            return range;

        return new ReferenceRange(ValueList2.brye(obj));
    }

    public static ReferenceRange FromBuffer(ValueSource2 obj, bool isExplicit) { return new ReferenceRange(ValueList2.brye(obj, isExplicit)); }

    public static ReferenceRange FromBufferUnchecked(ValueSource2 obj, bool isExplicit) { return new ReferenceRange(ValueList2.bryf(obj, isExplicit)); }

    public ItemKey2 GetBaseReference() { return this.baseReference; }

    public DocumentHandleBase GetBound() { return this.bound; }

    public override Asn1Object GetDataHandle()
    {
        if (this.bound != null)
            return new FlatNodes(this.baseReference, new rkb(0, this.bound));
        else
            return new FlatNodes(this.baseReference);
    }
}
