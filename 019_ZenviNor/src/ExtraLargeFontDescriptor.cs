/// <summary>
/// Supplies a fixed size of 62 and a label read from the resource strings.
/// </summary>
internal sealed class ExtraLargeFontDescriptor : RegisteredEntity
{
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override double GetSize()
    {
        return 62.0;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923453237);
    }
}
