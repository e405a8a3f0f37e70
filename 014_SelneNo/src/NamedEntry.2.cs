/// <summary>
/// Adds nothing to StringEventArgs beyond its own type.
/// </summary>
internal sealed class NamedEntry : StringEventArgs
{
    public NamedEntry(string value)
        : base(value)
    {
    }
} //end class NamedEntry
