/*
 * Reads the presentation held by the file tree, creates a document info object sized to its slide
 * count, and adds one page per slide, each with the presentation's slide dimensions.
 */
using GalnoRas.Signature.Domain;
using Aspose.Slides;
using System;
using Aspose.Slides.Export;
using System.Drawing;

internal sealed class PresentationInfoLoader : TypeCache<PresentationInfoLoader>, IDocumentInfoProvider
{
    #region IDocumentInfoProvider members

    public IDocumentInfo GetDocumentInfo(DocumentInfoProcess fileTree)
    {
        var presentation = fileTree.agbm().__nd86e15a59ac4ef4e4f32b8bb() as Aspose.Slides.Presentation;

        var di = fileTree.bsoi(presentation.Slides.Count);
        // Every page gets the same width and height; the float slide size is truncated, so a width
        // of 720.9 becomes 720.
        for (int i = 0; i < di.PageCount; i++)
            di.AddPage((int)presentation.SlideSize.Size.Width, (int)presentation.SlideSize.Size.Height, i);

        IDocumentProperties dp = presentation.DocumentProperties;
        return di;
    }
    #endregion
}
