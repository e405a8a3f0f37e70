/// <summary>
/// A CollectionBase of ElementItem, hidden from COM, that adds no members of its own.
/// </summary>
[System.Runtime.InteropServices.ComVisible(false)]
internal sealed class ElementCollection : CollectionBase<ElementItem>
{
    public ElementCollection()
    {
    }
}
