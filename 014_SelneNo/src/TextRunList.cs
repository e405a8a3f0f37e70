/*
 * List of styled text runs whose string form joins every run's text in list order without
 * separators; an empty list gives an empty string.
 */
using System.Collections.Generic;

internal sealed class TextRunList : List<StyledText>
{
    public override string ToString()
    {
        string b = string.Empty;
        foreach (StyledText item in this)
        {
            b += item.Text;
        }

        return b;
    }
}
