internal sealed partial class ListStyleImageProvider : StyleSourceBase
{
    /// <summary>
    /// Plain factory over the constructor.
    /// </summary>
    internal static ListStyleImageProvider Create(StyleSource source)
    {
        ListStyleImageProvider result = new ListStyleImageProvider(source);
        return result;
    }

    public ItemReference GetListStyleImage()
    {
        // Turns the raw list-style-image CSS value into an item reference.
        return ItemReference.Create(GetValue(CssProperty.ListStyleImage));
    }
}
