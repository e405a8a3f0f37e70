#nullable disable
using System;
using SelneNo;

/// <summary>
/// Keeps an exported page until the document is flushed, so a guid taken from its container can be
/// applied afterwards.
/// </summary>
internal sealed class PdfPageState
{
    private Guid documentGuid = Guid.Empty;
    private Image image;
    private int pageIndex;

    /// <summary>
    /// Attaches the exported page and runs the page exporting action of its container
    /// </summary>
    /// <param name="index">Index of the page</param>
    /// <param name="page">Image of the page</param>
    internal void AttachPage(int index, Image page)
    {
      this.image = page;
      this.pageIndex = index;
      // Pages outside a multipage container keep an empty guid, and CommitPage then does nothing.
      if (!(((Image) this.image).Container is IMultipageImage container))
      {
        this.documentGuid = Guid.Empty;
      }
      else
      {
        PageExportingAction pageExportingAction = container.PageExportingAction;
        if (pageExportingAction != null)
        {
          // A guid is only taken when the container has a page exporting action.
          this.documentGuid = page.__n0ae79cb8be527d6d0cf1ebf2();
          pageExportingAction(index, page);
        }
        EqualityStub.NeverEqual(((Image) container).Usage, page.Usage);
      }
    }

    internal void CommitPage()
    {
        if (!(this.documentGuid != System.Guid.Empty))
            return;
        this.image.__n85fcff7ee8dcdbf93c8b2589(this.documentGuid);
    }
}
