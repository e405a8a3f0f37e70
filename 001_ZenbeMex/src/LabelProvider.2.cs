/// <summary>
/// Answers ILabelSource requests by forwarding each one to the bookmark collection with a fixed
/// LabelKind. Text requests pass false as their second argument. Selections are offered for the
/// primary and tertiary kinds only.
/// </summary>
internal sealed class LabelProvider : ILabelSource
{
    private readonly BookmarkCollection2 bookmarks;

    internal LabelProvider(BookmarkCollection2 bookmarks)
    {
        this.bookmarks = bookmarks;
    }

    string ILabelSource.GetPrimaryText()
    {
        return bookmarks.GetText(LabelKind.Primary, false);
    }

    Selection ILabelSource.GetPrimarySelection()
    {
        return bookmarks.GetSelection(LabelKind.Primary);
    }

    string ILabelSource.GetSecondaryText()
    {
        return bookmarks.GetText(LabelKind.Secondary, false);
    }

    string ILabelSource.GetTertiaryText()
    {
        return bookmarks.GetText(LabelKind.Tertiary, false);
    }

    Selection ILabelSource.GetTertiarySelection()
    {
        return bookmarks.GetSelection(LabelKind.Tertiary);
    }
}
