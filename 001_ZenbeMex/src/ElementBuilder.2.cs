/// <summary>
/// Creates a RunFormatting for the given item with an empty color and both flags set to false.
/// </summary>
internal sealed class ElementBuilder : IPageLayout3
{
    public ElementBuilder()
    {
    }

    public RunFormatting CreateLayout(Item2 item)
    {
        return new RunFormatting(item, ColorValue2.Empty, false, false);
    }
}
