/*
 * Joins Aspose.Slides' font-embedding HTML controller with another formatting controller. The font
 * names go to the inherited controller, while document and slide start and end writes are
 * forwarded to the wrapped one.
 */
using System.Collections.Generic;
using Aspose.Slides.Export;
using System.Diagnostics;

#region Slides
internal sealed class EmbeddedFontsFormattingWrapper : EmbedAllFontsHtmlController, IHtmlFormattingController
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IHtmlFormattingController baseObj;
    /// <summary>
    /// The list is copied to an array for the base constructor, so later changes to the list do not
    /// reach it.
    /// </summary>
    public EmbeddedFontsFormattingWrapper(IHtmlFormattingController formattingController, List<string> embeddedFonts) : base(embeddedFonts.ToArray())
    {
        this.baseObj = formattingController;
    }

    /// <summary>
    /// These explicit implementations win when called through IHtmlFormattingController; interface
    /// members not implemented here run the inherited code.
    /// </summary>
    void IHtmlFormattingController.WriteDocumentStart(IHtmlGenerator htmlGenerator, Aspose.Slides.IPresentation pres)
    {
        this.baseObj.WriteDocumentStart(htmlGenerator, pres);
    }

    void IHtmlFormattingController.WriteDocumentEnd(IHtmlGenerator htmlGenerator, Aspose.Slides.IPresentation pres)
    {
        this.baseObj.WriteDocumentEnd(htmlGenerator, pres);
    }

    void IHtmlFormattingController.WriteSlideStart(IHtmlGenerator htmlGenerator, Aspose.Slides.ISlide slide)
    {
        this.baseObj.WriteSlideStart(htmlGenerator, slide);
    }

    void IHtmlFormattingController.WriteSlideEnd(IHtmlGenerator htmlGenerator, Aspose.Slides.ISlide slide)
    {
        this.baseObj.WriteSlideEnd(htmlGenerator, slide);
    }
}

#endregion
