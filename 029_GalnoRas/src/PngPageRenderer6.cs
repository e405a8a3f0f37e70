/*
 * Writes one page to an output stream through the loader's Payload, using a single options object
 * that is created on first use and set to PNG.
 */
using System;
using System.IO;
using GalnoRas.Viewer.Drawing;

/// <summary>
/// Renders pages of a text document to PNG.
/// </summary>
internal sealed class PngPageRenderer6 : PngViewBase
{
    #region Fields

    private QuavaLioptions quavaLioptions;
    private readonly TextPageLoader loader;

    #endregion

    #region Methods

    private TextPageLoader GetLoader()
    {
        return this.loader;
    }

    protected internal override void WritePageStream(Int32 pageNumber, Stream output)
    {
        QuavaLioptions options = this.GetQuavaLioptions(pageNumber);
        this.GetLoader().Payload().ims(output, options);
    }

    /// <summary>
    /// The options object is shared across calls. The format is set only when the object is
    /// created, while the page is set on every call by subtracting one, so pageNumber 3 passes 2 to
    /// fkk.
    /// </summary>
    private QuavaLioptions GetQuavaLioptions(Int32 pageNumber)
    {
        if (this.quavaLioptions == null)
        {
            this.quavaLioptions = this.GetLoader().CreateQuavaLioptions();
            this.quavaLioptions.fkk(Image2DFormat.Png);
        }

        this.quavaLioptions.fkk(pageNumber - 1);
        return this.quavaLioptions;
    }

    #endregion
}
