/// <summary>
/// Wraps one Asn1Sequence and returns it from yvv. FromObject gives null for null and the same
/// instance for a RecordWrapper, and otherwise converts through Asn1Sequence.brye. The two handle
/// factories differ only in calling brye or bryf, and the public constructor builds a one-element
/// DerSequence from an IExtraItem.
/// </summary>
internal sealed class RecordWrapper : Asn1Encodable
{
    private readonly Asn1Sequence sequence;

    private RecordWrapper(Asn1Sequence sequence)
    {
        this.sequence = sequence;
    }

    public RecordWrapper(IExtraItem item)
    {
        sequence = new DerSequence((Asn1Encodable)item);
    }

    public static RecordWrapper FromObject(object obj)
    {
        if (obj == null)
        {
            return null;
        }
        RecordWrapper wrapper = obj as RecordWrapper;
        if (wrapper != null)
        {
            return wrapper;
        }

        return new RecordWrapper(Asn1Sequence.brye(obj));
    }

    public static RecordWrapper FromHandle(Source2 source, bool isExplicit)
    {
        return new RecordWrapper(Asn1Sequence.brye(source, isExplicit));
    }

    public static RecordWrapper FromHandleWithFlag(Source2 source, bool isExplicit)
    {
        return new RecordWrapper(Asn1Sequence.bryf(source, isExplicit));
    }

    public override Asn1Object yvv()
    {
        return sequence;
    }
}
