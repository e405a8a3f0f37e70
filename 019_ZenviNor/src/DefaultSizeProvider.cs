/// <summary>
/// Reports a fixed default size of 112 and a label from the resource string table.
/// </summary>
internal sealed class DefaultSizeProvider : RegisteredEntity
{
    internal override double GetDefaultSize()
    {
        return 112d;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923452610);
    }
}
