/// <summary>
/// Pairs an ObjectIdentifier with an AttributeSet2 and converts between that pair and a two-element
/// ASN.1 sequence. FromObject returns null for null, returns an existing CellValue unchanged,
/// parses an ElementSet through the private constructor, and throws ArgumentException for any other
/// type. GetIdentity writes the pair back as a DER sequence in the same left-then-right order.
/// </summary>
internal sealed class CellValue : SerializableBase
{
    private readonly ObjectIdentifier left;
    private readonly AttributeSet2 right;
    private CellValue(ElementSet sequence)
    {
        // Rejects a sequence whose count is not exactly two before indexing, so elements 0 and 1
        // are always present.
        if (sequence.Count() != 2)
        {
            throw new System.ArgumentException(StringPool.Lookup(-188230759), StringPool.Lookup(-188349809));
        }
        left = ObjectIdentifier.FromObject(sequence[0]);
        right = AttributeSet2.FromObject(sequence[1]);
    }
    public CellValue(ObjectIdentifier left, AttributeSet2 right)
    {
        this.left = left;
        this.right = right;
    }
    public static CellValue FromObject(object obj)
    {
        CellValue value = obj as CellValue;
        if (obj == null || value != null)
        {
            return value;
        }
        ElementSet sequence = obj as ElementSet;
        if (sequence != null)
        {
            return new CellValue(sequence);
        }
        throw new System.ArgumentException(StringPool.Lookup(-188232898) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188349808));
    }
    public ObjectIdentifier Left()
    {
        return left;
    }
    public AttributeSet2 Right()
    {
        return right;
    }
    public override Asn1Object GetIdentity()
    {
        SerializableBase[] elements = new SerializableBase[] { left, right };
        return new DerSequence(elements);
    }
}
