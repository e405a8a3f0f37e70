/// <summary>
/// Supplies a fixed size of 48 and a label read from the resource strings.
/// </summary>
internal sealed class LargeFontDescriptor : RegisteredEntity
{
    [global::System.Runtime.CompilerServices.SpecialName]
    internal override double GetSize()
    {
        return 48.0;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923452076);
    }
}
