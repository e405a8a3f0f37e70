/// <summary>
/// Creates default items.
/// </summary>
[Label]
internal sealed class ItemFactory2 : ObjectFactory3
{
    /// <summary>
    /// Creates the default item.
    /// </summary>
    /// <returns>The created item.</returns>
    public CadNamedObjectBase CreateDefaultItem()
    {
        // Each call returns a new instance.
        return new AcdsDataRecord();
    }
}
