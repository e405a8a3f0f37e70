/*
 * Builds the text of a group of changes once and caches it. The first GetText call concatenates
 * each change's text, and later calls return the stored string.
 */
using System.Collections;
using System.Diagnostics;
using System.Text;

internal sealed class CompositeNode3 : ComparisonNodeList, ComparableDrawing, IChangeGroup, IStyledChange, IEnumerable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string text;

    public override string GetText()
    {
        if (text == null)
        {
            StringBuilder builder = new StringBuilder();
            IStyledChange[] changes = GetChanges(false);
            for (int i = 0; i < changes.Length; i++)
            {
                // Every entry gets a leading space, so two changes with texts a and b give " a b".
                builder.Append(' ');
                builder.Append(changes[i].GetText());
            }
            text = builder.ToString();
        }
        return text;
    }
}
