/// <summary>
/// A name list holding one default name.
/// </summary>
internal sealed class DefaultStringList : EncodedNameList
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DefaultStringList" /> class.
    /// </summary>
    public DefaultStringList()
    {
        // The list starts with exactly one name; later additions follow it.
        this.items.AddRange(new string[] { StringTable.GetString(1522945244) });
    }
}
