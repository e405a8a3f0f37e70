/// <summary>
/// Collects ASN.1 entries in one ItemList. Each add method appends a DER sequence holding an object
/// identifier, either alone, with an index wrapped in OctetStringWrapper, or with a given
/// condition. GetConditions returns that same list, not a copy.
/// </summary>
internal sealed class ConditionBuilder
{
    private readonly ItemList conditions = new ItemList(new AsnEncodable[0]);

    public void Add(ObjectIdentifier identifier)
    {
        this.conditions.AddRange(new AsnEncodable[] { new DerSequence(identifier) });
    }

    public void AddWithIndex(ObjectIdentifier identifier, int index)
    {
        this.conditions.AddRange(new AsnEncodable[] { new DerSequence(new AsnEncodable[] { identifier, new OctetStringWrapper(index) }) });
    }

    public void AddWithCondition(ObjectIdentifier identifier, AsnEncodable condition)
    {
        this.conditions.AddRange(new AsnEncodable[] { new DerSequence(new AsnEncodable[] { identifier, condition }) });
    }

    public ItemList GetConditions()
    {
        return conditions;
    }
}
