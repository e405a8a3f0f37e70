/*
 * Abstract base class whose Render method builds a string for a FilterNode using a StringBuilder.
 */
using System.Text;

internal abstract class NameProviderBase
{
    protected NameProviderBase()
    {
    }

    public string Render(FilterNode node)
    {
        StringBuilder builder = new StringBuilder();
        return builder.ToString();
    }
}
