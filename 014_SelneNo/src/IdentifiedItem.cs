/// <summary>
/// An exception created from reader state that carries an id and a detail string. ToString joins
/// the two between three decoded fixed strings.
/// </summary>
internal sealed class IdentifiedItem : ReaderException
{
    public string id;
    public string detail;

    public IdentifiedItem(ICounterState state, string id, string detail) : base(state)
    {
        this.id = id;
        this.detail = detail;
    }

    public override string ToString()
    {
        return StringDecoder.DecodeString(312692615) + this.id + StringDecoder.DecodeString(312692647) + this.detail + StringDecoder.DecodeString(312692668);
    }
}
