/// <summary>
/// BOM string subtype that adds nothing and passes its text straight to the base constructor.
/// </summary>
internal sealed class Descriptor : BomString
{
    internal Descriptor(string text)
        : base(text)
    { }
}
