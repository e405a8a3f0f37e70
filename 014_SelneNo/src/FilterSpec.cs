/// <summary>
/// Splits an option list into two flags and a length. Items matching StandardProperties.bvmw set
/// the first flag, items matching bvmx set the second, and every other item is parsed by
/// CssLength.FromCssValueOrKeyword into the stored length, so with several such items the last one
/// wins. The cast to OptionList throws if the value is of another type. Unmatched flags stay false.
/// </summary>
internal sealed class FilterSpec : ValueNodeBase
{
    private readonly CssLength compression;
    private readonly bool isCmykMode;
    private readonly bool isYcckMode;

    private FilterSpec(ValueBase value) 
        : base(value)
    {
        foreach (var item in (OptionList)value)
        {
            if (ValueCatalog.StandardProperties.bvmw == item)
            {
                isCmykMode = true;
            }
            else if (ValueCatalog.StandardProperties.bvmx == item)
            {
                isYcckMode = true;
            }
            else
            {
                compression = CssLength.FromCssValueOrKeyword(item);
            }
        }
    }

    internal static FilterSpec Create(ValueBase value)
    {
        return new FilterSpec(value);
    }

    public CssLength GetSourceFilter()
    {
        return compression;
    }

    public bool IsPrimaryMarked()
    {
        return isCmykMode;
    }

    public bool IsSecondaryMarked()
    {
        return isYcckMode;
    }
}
