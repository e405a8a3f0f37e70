/// <summary>
/// Record2 subclass whose only member passes a template to the base constructor.
/// </summary>
internal sealed class WrappedReader : Record2
{
    internal WrappedReader(Record2 template)
        : base(template)
    {
    }
}
