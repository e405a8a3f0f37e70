/*
 * EmptyText ignores its argument and always returns an empty string.
 */
using System.Text;

internal abstract class TextFormatterBase
{
    public string EmptyText(PatternNode reader)
    {
        var result = new StringBuilder();
        return result.ToString();
    }
}
