/*
 * Computes, once in the constructor, where an annotation's box lies on a page of a DraneZo PDF
 * document, turning its downward Y into the page's upward coordinates. The constructor reads the
 * box, points, page number and reply count, and derives the edges, a PDF rectangle and further
 * offsets through ConvertCoordinate. The setters do not recompute dependent fields, so changing
 * bounds later leaves the edges stale.
 */
using System.Collections.Generic;
using DraneZo;

using AnnotationRectangle = GalnoRas.Annotation.Models.Rectangle;
using PdfRectangle = DraneZo.Rectangle;

internal sealed class PageAnnotationLayout
{
    private AnnotationRectangle bounds;
    private List<GalnoRas.Annotation.Models.Point> points;
    private double top;
    private double bottom;
    private double left;
    private double right;
    private int pageNumber;
    private double startX;
    private double startY;
    private double offsetX;
    private double rotation;
    private PdfRectangle pdfRectangle;
    private int? pageIndex;

    internal PageAnnotationLayout(Document doc, GalnoRas.Annotation.Models.AnnotationModels.AnnotationBase annotationBase)
    {
        if (annotationBase is GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties.IBox box)
        {
            SetBounds(box.Box);
        }

        if (annotationBase is GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties.IPoints pointsAnnotation)
        {
            SetPoints(pointsAnnotation.Points);
        }

        int? annotationPage = annotationBase.PageNumber;
        // Annotation pages are taken as 0-based and shifted to the 1-based page index: 0, a
        // negative value or a missing value gives 1, and 2 gives 3.
        SetPageIndex(annotationPage.HasValue && annotationPage.Value > 0 ? annotationPage.Value + 1 : 1);
        // calculate boundary of annotation
        SetTop(ConvertCoordinate(doc, GetPageIndex().Value, GetBounds().Y, !GetPageIndex().HasValue));
        // Y grows upward in page space, so the bottom lies Height below the top: with URY 792,
        // Box.Y 100 and Height 50, top is 692 and bottom is 642.
        SetBottom(GetTop() - GetBounds().Height);
        SetLeft(GetBounds().X);
        SetRight(GetLeft() + GetBounds().Width);
        SetPdfRectangle(new PdfRectangle(GetLeft(), GetTop(), GetRight(), GetBottom(), true));
        // Stores 50 per reply with a floor of 50: no replies and one reply both give 50, and three
        // replies give 150.
        if (annotationBase.Replies.Count != 0)
        {
            SetPageNumber(annotationBase.Replies.Count * 50);
        }
        else
        {
            SetPageNumber(50);
        }

        // This is the same call that set top, so startX equals top; pageIndex was set above, which
        // makes isContinuous false here.
        SetStartX(ConvertCoordinate(doc, GetPageIndex().Value, GetBounds().Y, !GetPageIndex().HasValue));
        // With top 692 and two replies, startY is 692 - 100 = 592.
        SetStartY(GetStartX() - GetPageNumber());
        SetOffsetX(GetBounds().X);
        SetRotation(GetOffsetX() + 190.05521126760564d);
    }

    internal AnnotationRectangle GetBounds()
    {
        return bounds;
    }

    internal void SetBounds(AnnotationRectangle value)
    {
        bounds = value;
    }

    internal List<GalnoRas.Annotation.Models.Point> GetPoints()
    {
        return points;
    }

    internal void SetPoints(List<GalnoRas.Annotation.Models.Point> value)
    {
        points = value;
    }

    internal double GetTop()
    {
        return top;
    }

    internal void SetTop(double value)
    {
        top = value;
    }

    internal double GetBottom()
    {
        return bottom;
    }

    internal void SetBottom(double value)
    {
        bottom = value;
    }

    internal double GetLeft()
    {
        return left;
    }

    internal void SetLeft(double value)
    {
        left = value;
    }

    internal double GetRight()
    {
        return right;
    }

    internal void SetRight(double value)
    {
        right = value;
    }

    internal int GetPageNumber()
    {
        return pageNumber;
    }

    internal void SetPageNumber(int value)
    {
        pageNumber = value;
    }

    internal double GetStartX()
    {
        return startX;
    }

    internal void SetStartX(double value)
    {
        startX = value;
    }

    internal double GetStartY()
    {
        return startY;
    }

    internal void SetStartY(double value)
    {
        startY = value;
    }

    internal double GetOffsetX()
    {
        return offsetX;
    }

    internal void SetOffsetX(double value)
    {
        offsetX = value;
    }

    internal double GetRotation()
    {
        return rotation;
    }

    internal void SetRotation(double value)
    {
        rotation = value;
    }

    internal PdfRectangle GetPdfRectangle()
    {
        return pdfRectangle;
    }

    internal void SetPdfRectangle(PdfRectangle value)
    {
        pdfRectangle = value;
    }

    internal int? GetPageIndex()
    {
        return pageIndex;
    }

    internal void SetPageIndex(int? value)
    {
        pageIndex = value;
    }

    /// <summary>
    /// Measures the coordinate down from the page's upper corner. In continuous mode the coordinate
    /// spans stacked pages, so the preceding pages are removed first: on page 3 with height 800,
    /// coordinate 1700 becomes 100, giving URY minus 100.
    /// </summary>
    private static double ConvertCoordinate(Document doc, int pageNumber, double coordinate, bool isContinuous)
    {
        // DraneZo page collections are 1-based; an index outside the page count throws.
        bool isUpright = doc.Pages[pageNumber].Rotate == Rotation.None;
        bool isUpsideDown = doc.Pages[pageNumber].Rotate == Rotation.on180;
        // Upright and upside-down pages use the height and URY; any other Rotate value uses the
        // width and URX.
        if (isUpright | isUpsideDown)
        {
            double height = doc.Pages[pageNumber].Rect.Height;
            return doc.Pages[pageNumber].Rect.URY - (coordinate - (isContinuous ? height * (pageNumber - 1) : 0d));
        }

        double width = doc.Pages[pageNumber].Rect.Width;
        return doc.Pages[pageNumber].Rect.URX - (coordinate - (isContinuous ? width * (pageNumber - 1) : 0d));
    }
}
