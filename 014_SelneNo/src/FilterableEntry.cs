/*
 * Keeps a filter mode and a resolved text style. ApplyFilter looks the style up by name when
 * either this entry's mode or the inherited filter input is Filter, and clears the style
 * otherwise.
 */
#nullable enable

internal abstract class FilterableEntry : SizedFilter
{
    private FilterInput mode;

    private ITextStyle filter;

    protected FilterableEntry() : base()
    {
    }

    
    public FilterInput GetMode()
    {
        return mode;
    }

    
    public void SetMode(FilterInput value)
    {
        mode = value;
    }

    
    public ITextStyle GetFilter()
    {
        return filter;
    }

    public void SetFilter(ITextStyle value)
    {
        filter = value;
    }

    public void ApplyFilter(string name, FilterGraph resources)
    {
        if (GetMode() == FilterInput.Filter || GetFilterInput() == FilterInput.Filter)
        {
            SetFilter(resources.FindStyle(name));
        }
        else
        {
            SetFilter(null);
        }
    }
}
