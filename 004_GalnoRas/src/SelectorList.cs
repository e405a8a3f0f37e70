/*
 * Renders its selectors as CSS text with a space before each one, and caches the result after the
 * first call.
 */
using System.Collections;
using System.Text;

/// <summary>
/// List of selectors rendered as one text
/// </summary>
internal sealed class SelectorList : ComparisonNodeList, Drawing2, IChangeGroup, IStyledChange, IEnumerable
{
    private string text;

    public override string ToCssText()
    {
        // The text is built once. Selectors a and b give " a b", leading space included.
        if (text == null)
        {
            var builder = new StringBuilder();
            IStyledChange[] items = GetItems(false);
            for (int i = 0; i < items.Length; i++)
            {
                builder.Append(' ');
                builder.Append(items[i].ToCssText());
            }
            text = builder.ToString();
        }
        return text;
    }
}
