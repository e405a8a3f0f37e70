/// <summary>
/// Helpers for BorderStyleTarget types: Unwrap returns Copy() cast back to the caller's own type,
/// and WithValue sets one indexed entry through IAttributeSet and returns the same instance for
/// chaining.
/// </summary>
internal static class AttributeExtensions
{
    internal static TAttrCollection Unwrap<TAttrCollection>(this TAttrCollection collection)
        where TAttrCollection : BorderStyleTarget
    {
        return (TAttrCollection)(object)collection.Copy();
    }

    internal static TAttrCollection WithValue<TAttrCollection>(this TAttrCollection collection, int index, object value)
        where TAttrCollection : BorderStyleTarget
    {
        ((IAttributeSet)collection)[index] = value;
        return collection;
    }
}
