/*
 * Stores an item index parsed from a path token, with -1 meaning unset. When the token is
 * accepted, that item becomes active in the current frame if it is in range.
 */
using System.Linq;

internal sealed class IndexToken : NumericFormatBase
{
    private int index = -1;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922802769);
    }

    public int GetIndex()
    {
        return this.index;
    }

    public void SetIndex(int index)
    {
        this.index = index;
    }

    public override int IndexOf(string identityPath)
    {
        // Drops the first two characters and the last one, so "xx12y" yields 12. Text that is not
        // numeric makes int.Parse throw, and a token shorter than three characters makes Substring
        // throw.
        this.index = int.Parse(identityPath.Substring(2, identityPath.Length - 2 - 1));
        return 0;
    }

    public override void Accept(IDocumentState meta)
    {
        if (this.index > -1)
        {
            // An index at or past the frame's item count is ignored without any error.
            if (this.index < meta.GetCurrentFrame().GetFormat().GetItems().Length)
            {
                meta.GetCurrentFrame().SetActiveIndex(this.index);
            }
        }
    }

    public override string ToString()
    {
        return string.Concat(TextSeparator, ResourceStrings2.GetString(-922802763).Replace(ResourceStrings2.GetString(-923331296), this.index.ToString()));
    }
}
