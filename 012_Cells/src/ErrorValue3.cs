/// <summary>
/// Pairs a DER UTF-8 string with the fixed WellKnownIds.Secondary identifier; the string
/// constructor wraps its argument in a new DerUtf8String.
/// </summary>
sealed class ErrorValue3 : EntryValue
{
    private static readonly ObjectIdentifier kindId = WellKnownIds.Secondary;
    private readonly DerUtf8String text;

    public ErrorValue3(DerUtf8String f)
    {
        this.text = f;
    }

    public ErrorValue3(string f)
    {
        this.text = new DerUtf8String(f);
    }

    public ObjectIdentifier EmptyValue { get { return ErrorValue3.kindId; } }
    public SerializableBase Source { get { return this.text; } }
}
