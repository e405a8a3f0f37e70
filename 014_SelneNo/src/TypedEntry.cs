/// <summary>
/// Wraps a value and classifies it once, at construction. The catalog value bvjh marks the entry as
/// a title and bvmk marks it as a label. Any other value has its string form cached as the key, so
/// the key stays null for titles and labels.
/// </summary>
internal sealed class TypedEntry : ValueNodeBase
{
    private TypedEntry(ValueBase value)
        : base(value)
    {
        if (ValueCatalog.StandardProperties.bvjh == value)
        {
            isTitle = true;
        }
        else if (ValueCatalog.StandardProperties.bvmk == value)
        {
            isLabel = true;
        }
        else
        {
            cachedKey = GetStringValue();
        }
    }

    internal static TypedEntry Create(ValueBase value)
    {
        return new TypedEntry(value);
    }

    public bool IsTitle()
    {
        return isTitle;
    }

    public bool IsLabel()
    {
        return isLabel;
    }

    public string GetCachedKey()
    {
        return cachedKey;
    }

    private bool isTitle;

    private bool isLabel;

    private string cachedKey;
}
