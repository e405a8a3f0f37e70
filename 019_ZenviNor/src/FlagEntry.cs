/// <summary>
/// Struct pairing a label with an enabled flag; defaults are false and null.
/// </summary>
struct FlagEntry
{
    public bool IsEnabled;
    public string Label;
}
