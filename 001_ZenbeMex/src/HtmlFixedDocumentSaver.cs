/*
 * Renders a document to fixed-layout HTML through the base class's save steps. BeginSave builds
 * render options from the save options and the layout context's scale, resolution and layout
 * labels, then opens the page writer. SaveNode writes each layout item as a page, and EndSave
 * closes the writer and returns the output parameters. One resource visitor is shared by
 * CreateOutputInfo and every page write.
 */
using ZenbeMex.Saving;

/// <summary>
/// Saves a document to the fixed-layout HTML format.
/// </summary>
internal sealed class HtmlFixedDocumentSaver : SaveHandlerBase
{
    #region fields

    /// <summary>
    /// Null until BeginSave runs, so SaveNode and EndSave depend on BeginSave having run first.
    /// </summary>
    private HtmlFixedPageWriter writer;
    private readonly ResourceVisitor resourceVisitor = new ResourceVisitor();
    #endregion

    #region methods

    /// <summary>
    /// Initializes the rendering.
    /// </summary>
    protected override void BeginSave(SaveContext2 document, LayoutContext3 options)
    {
        var htmlOptions = (HtmlFixedSaveOptions)document.SaveOptions;
        FixedPageRenderOptions renderOptions = htmlOptions.CreateRenderOptions(document.Document);
        renderOptions.SetScale(options.GetScale());
        renderOptions.SetResolution(options.GetResolution());
        SaveHandlerBase.ApplyLayoutLabels(renderOptions, document.GetLayoutCollector());

        this.writer = new HtmlFixedPageWriter(document.OutputStream, renderOptions);
        this.writer.Begin();
    }

    protected override void SaveNode(LayoutItem2 document)
    {
        // The visitor's contents are converted to an array again before every page, so each page
        // write receives whatever the visitor holds at that moment.
        this.writer.SetResourceData(resourceVisitor?.ToArray());
        this.writer.WritePage(document);
    }

    protected override SaveOutputParameters EndSave()
    {
        this.writer.End();
        return new SaveOutputParameters(StringTable.GetString(1247036448));
    }

    protected override OutputInfo CreateOutputInfo(SaveContext2 document)
    {
        // Hands the same visitor instance that SaveNode reads back to the save pipeline.
        return new OutputInfo(resourceVisitor, true, false);
    }

    #endregion
}
