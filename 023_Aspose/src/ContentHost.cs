/*
 * Wraps a non-null TiffImage in a ContentHolder and gives subclasses two ways to work on it.
 * ApplyToItems fetches the image's tag values, runs the action on every TripleChannelHeader among
 * each item's mwe() entries, then passes the list back to the image. RunDetached clears the
 * image's palette scope only while its action runs.
 */
using System;
using System.Collections.Generic;

internal abstract class ContentHost
{
    private ContentHolder<TiffImage> content;
    protected ContentHost(TiffImage image)
    {
        if (image == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405852346));
        }

        this.SetContent(image);
    }

    protected TiffImage GetContent()
    {
        // The null-conditional yields null if no holder was ever stored.
        return content?.d();
    }

    protected void SetContent(TiffImage image)
    {
        content = new ContentHolder<TiffImage>(image);
    }

    protected void ApplyToItems(Action<TripleChannelHeader> action)
    {
        if (action == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405852339));
        }

        List<ContentItem> items = this.GetContent().GetTagValues();
        this.VisitHeaders(items, action);
        // The same list is handed back through d only after every header has been visited.
        this.GetContent().d(items);
    }

    /// <summary>
    /// The palette scope is restored after the action, whether the action returns normally or
    /// throws.
    /// </summary>
    protected void RunDetached(Action2 action)
    {
        // The current scope is saved first so the finally block can put it back.
        ParentScope scope = ((PixelEditor)this.GetContent()).GetPalette();
        ((PixelEditor)this.GetContent()).SetPalette((ParentScope)null);
        try
        {
            action();
        }
        finally
        {
            ((PixelEditor)this.GetContent()).SetPalette(scope);
        }
    }

    private void VisitHeaders(IEnumerable<ContentItem> items, Action<TripleChannelHeader> action)
    {
        foreach (ContentItem item in items)
        {
            // Items whose mwe() is null are skipped, and entries of any other type are ignored.
            if (item.mwe() != null)
            {
                foreach (ILayoutItem entry in item.mwe())
                {
                    if (entry is TripleChannelHeader)
                    {
                        action((TripleChannelHeader)entry);
                    }
                }
            }
        }
    }
}
