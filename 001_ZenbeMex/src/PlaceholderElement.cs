/// <summary>
/// NamedBase element with the fixed name "HR" and no state of its own.
/// </summary>
internal sealed class PlaceholderElement : NamedBase
{
    internal PlaceholderElement() : base("HR")
    {
    }
}
