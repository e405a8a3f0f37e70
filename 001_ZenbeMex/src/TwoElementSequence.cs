/// <summary>
/// Pairs an identifier key with a data handle. It is built either from both parts or from a list
/// that must hold exactly two elements, and it turns back into a new ItemList2 of the same two
/// parts whenever its handle is requested.
/// </summary>
internal sealed class TwoElementSequence : DocumentHandleBase {
    private readonly ItemKey2 oid;
    private readonly DocumentHandleBase keyData;

    public TwoElementSequence(ItemKey2 curveOid, DocumentHandleBase data) {
        // Both parts are required; a null for either throws.
        oid = curveOid ?? throw new System.ArgumentNullException("curveOid");
        keyData = data ?? throw new System.ArgumentNullException("keyData");
    }

    private TwoElementSequence(ValueList2 sequence) {
        int count = sequence.Count;
        // Any count other than 2 throws before either element is read.
        if (count != 2) throw new System.ArgumentException("Bad sequence size: " + count.ToString(), "seq");
        oid = ItemKey2.FromObject(sequence[0]);
        keyData = sequence[1];
    }

    public static TwoElementSequence FromAny(object value) {
        // Null passes through as null, and an existing instance is returned unchanged rather than
        // rebuilt.
        if (value == null) return null;
        TwoElementSequence sequence = value as TwoElementSequence;
        if (sequence != null) return sequence;
        return new TwoElementSequence(ValueList2.brye(value));
    }

    public static TwoElementSequence FromInput(ValueSource2 source, bool isExplicit) {
        return new TwoElementSequence(ValueList2.brye(source, isExplicit));
    }

    /// <summary>
    /// Same as FromInput but reads the list through ValueList2.bryf instead of brye.
    /// </summary>
    public static TwoElementSequence FromStrictInput(ValueSource2 source, bool isExplicit) {
        return new TwoElementSequence(ValueList2.bryf(source, isExplicit));
    }

    public ItemKey2 GetFirst() {
        return oid;
    }

    public DocumentHandleBase GetSecond() {
        return keyData;
    }

    /// <summary>
    /// A new list is built on every call from the two stored parts.
    /// </summary>
    public override Asn1Object GetDataHandle() {
        return new ItemList2(oid, keyData);
    }
}
