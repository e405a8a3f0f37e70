/*
 * Applies requested viewer rotations to the pages of a DraneZo PDF document. Each page number in
 * pages that has an entry in the dictionary is looked up through the index map built from pages,
 * and that PDF page's Rotate is set.
 */
using GalnoRas.Viewer.Options;
using System.Collections.Generic;

internal sealed class PdfRotationApplier : IPageReorderer
{
    private readonly Dictionary<int, Rotation> _rotations;
    public PdfRotationApplier(Dictionary<int, Rotation> rotations)
    {
        _rotations = rotations;
    }

    /// <summary>
    /// Pages without a dictionary entry keep their current rotation, and a page listed twice just
    /// gets the same value set again.
    /// </summary>
    public void OptimizeDocument(int[] pages, DraneZo.Document pdfDoc)
    {
        var mapping = ArrayHelpers2.BuildIndexMap(pages);
        foreach (var page in pages)
        {
            if (_rotations.ContainsKey(page))
            {
                var rotation = _rotations[page];
                var pagePdfNumber = mapping[page];
                pdfDoc.Pages[pagePdfNumber].Rotate = GetViewerTypeToAsposeTypeRotation(rotation);
            }
        }
    }

    private DraneZo.Rotation GetViewerTypeToAsposeTypeRotation(Rotation rotation)
    {
        switch (rotation)
        {
            case Rotation.On90Degree:
            {
                return DraneZo.Rotation.on90;
            }
            case Rotation.On180Degree:
            {
                return DraneZo.Rotation.on180;
            }
            case Rotation.On270Degree:
            {
                return DraneZo.Rotation.on270;
            }
            // Any value other than 90, 180 or 270 degrees maps to None, which clears an existing
            // rotation on that page.
            default:
            {
                return DraneZo.Rotation.None;
            }
        }
    }
}
