internal sealed class UnsupportedElement : FlaggedBlock
{
    /// <summary>
    /// Formats the element's type field into a string-table message.
    /// </summary>
    public string GetDescription()
    {
        return string.Format(StringTable.GetString(1523033082), (object) this.type);
    }
}
