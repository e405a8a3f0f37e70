/// <summary>
/// Source item with no state that reports its kind as markup.
/// </summary>
sealed class DefaultMarkup
    : ItemSource
{
    public DefaultMarkup()
    {
    }
    
    internal override ItemKind GetSource() => ItemKind.Markup;
}
