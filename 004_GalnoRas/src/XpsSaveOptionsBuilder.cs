/*
 * Builds XPS save options for a document, copying the bookmark and heading outline levels from
 * abhe when it is word-processing load options.
 */
using ZenbeMex;
using ZenbeMex.Saving;
using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.Options.Convert;
using GalnoRas.Conversion.Options.Load;
using System.Runtime;

internal sealed class XpsSaveOptionsBuilder : LoadConverterBase<Document, XpsSaveOptions>
{
    public override XpsSaveOptions ConvertItem(Document document, QuavaLioptions options)
    {
        XpsSaveOptions xpsSaveOptions = new XpsSaveOptions();
        // Any other option type, or null, skips the copy, and the outline settings keep their
        // defaults.
        WordProcessingLoadOptions wordProcessingLoadOptions = abhe as WordProcessingLoadOptions;
        if (wordProcessingLoadOptions != null)
        {
            xpsSaveOptions.OutlineOptions.DefaultBookmarksOutlineLevel = wordProcessingLoadOptions.BookmarkOptions.BookmarksOutlineLevel;
            xpsSaveOptions.OutlineOptions.HeadingsOutlineLevels = wordProcessingLoadOptions.BookmarkOptions.HeadingsOutlineLevels;
            xpsSaveOptions.OutlineOptions.ExpandedOutlineLevels = wordProcessingLoadOptions.BookmarkOptions.ExpandedOutlineLevels;
        }

        return xpsSaveOptions;
    }
}
