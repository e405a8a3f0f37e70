/// <summary>
/// A registered entity with a fixed size of 4.0 and a label taken from the resource strings.
/// </summary>
internal sealed class SmallFontStyle : RegisteredEntity
{
    internal override double GetSize()
    {
        return 4.0;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923452484);
    }
}
