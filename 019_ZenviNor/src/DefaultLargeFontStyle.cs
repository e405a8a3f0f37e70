/// <summary>
/// A registered entity with a fixed size of 13.0 and a label taken from the resource strings.
/// </summary>
internal sealed class DefaultLargeFontStyle : RegisteredEntity
{
    internal override double GetSize()
    {
        return 13.0;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923451937);
    }
}
