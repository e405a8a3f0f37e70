/*
 * Paints solid rectangles over an image held by an IImageSource, and decides whether that image
 * falls under a set of redaction filters. The constructor copies the page index, region and size
 * from the source once, and the filter checks in Redact use these stored values. Both editing
 * methods follow the same path: fetch the image from the host, fill one or more rectangles through
 * FillRegion, then hand the image back with SetImage2. Any exception along that path becomes a
 * failed RedactionResult instead of propagating.
 */
using GalnoRas.Redaction;
using GalnoRas.Redaction.Integration;
using GalnoRas.Redaction.Redactions;
using System;
using System.Drawing;
using System.IO;

internal sealed class EmbeddedImageRedactor : IImageFormatInstance, IRedactor, IRedactionTarget
{
    private IImageSource imageSource;

    /// <summary>
    /// Starts false, and only SetRedacted changes it; neither editing method sets it.
    /// </summary>
    private bool redacted;

    private int pageIndex;

    private Rectangle bounds;

    private Size dimensions;

    /// <summary>
    /// Later changes to the source's region or size do not show in Bounds or Dimensions, because
    /// the values are copied here.
    /// </summary>
    internal EmbeddedImageRedactor(IImageSource source)
    {
        SetImageSource(source);
        SetPageIndex(source.FrameCount());
        SetBounds(source.Region());
        SetDimensions(source.Size());
    }

    internal IImageSource GetImageHost()
    {
        return imageSource;
    }

    private void SetImageSource(IImageSource source)
    {
        imageSource = source;
    }

    public bool IsRedacted()
    {
        return redacted;
    }

    public void SetRedacted(bool value)
    {
        redacted = value;
    }

    public int PageIndex()
    {
        return pageIndex;
    }

    public void SetPageIndex(int value)
    {
        pageIndex = value;
    }

    public Rectangle Bounds()
    {
        return bounds;
    }

    public void SetBounds(Rectangle value)
    {
        bounds = value;
    }

    public Size Dimensions()
    {
        return dimensions;
    }

    public void SetDimensions(Size value)
    {
        dimensions = value;
    }

    Stream IRedactor.OpenStream()
    {
        return GetImageHost().OpenStream();
    }

    RedactionResult IRedactor.RedactRegions(Rectangle[] regions, Color color)
    {
        try
        {
            // All regions are painted onto one image, and SetImage2 is reached only if every fill
            // succeeds.
            SelneNo.Image image = GetImageHost().Image();
            foreach (Rectangle region in regions)
            {
                // Each region's location is the fill origin and its size the fill size, so a
                // region at (10,20) sized 30x40 covers x 10..39 and y 20..59 in the given color.
                FillRegion(image, region.Location, new RegionReplacementOptions(color, region.Size));
            }

            GetImageHost().SetImage2(image);
            return RedactionResult.Successful();
        }
        catch (Exception ex)
        {
            // A null regions array also lands here, since foreach over null throws
            // NullReferenceException; the full exception text goes into the message.
            return RedactionResult.Failed(string.Format("Failed to edit the embedded image: {0}", ex.ToString()));
        }
    }

    /// <summary>
    /// Single-area form of the same fetch, fill and store sequence, with the color and size taken
    /// from options.
    /// </summary>
    public RedactionResult EditArea(Point location, RegionReplacementOptions options)
    {
        try
        {
            SelneNo.Image image = GetImageHost().Image();
            FillRegion(image, location, options);
            GetImageHost().SetImage2(image);
            return RedactionResult.Successful();
        }
        catch (Exception ex)
        {
            return RedactionResult.Failed(string.Format("Failed to edit the embedded image: {0}", ex.ToString()));
        }
    }

    /// <summary>
    /// The rectangle combines the given location with options.Size; the brush is disposed once the
    /// fill is done.
    /// </summary>
    internal static void FillRegion(SelneNo.Image image, Point location, RegionReplacementOptions options)
    {
        SelneNo.Graphics graphics = new SelneNo.Graphics(image);
        using (SelneNo.Brushes.SolidBrush brush = new SelneNo.Brushes.SolidBrush(ToImagingColor(options.FillColor)))
        {
            graphics.FillRectangle(brush, new SelneNo.Rectangle(location.X, location.Y, options.Size.Width, options.Size.Height));
        }
    }

    /// <summary>
    /// Alpha is copied as well, so a translucent color stays translucent when painted.
    /// </summary>
    private static SelneNo.Color ToImagingColor(Color color)
    {
        return SelneNo.Color.FromArgb(color.A, color.R, color.G, color.B);
    }

    /// <summary>
    /// Returns true only if no non-null filter rejects this image; an empty filter list gives true,
    /// and filter types other than the two checked here are ignored.
    /// </summary>
    public bool Redact(int pageNumber, ReplacementOptions options)
    {
        foreach (RedactionFilter filter in options.Filters)
        {
            if (filter == null)
            {
                continue;
            }

            if (filter is PageRangeFilter)
            {
                // The range filter gets both the stored page index and the caller's page number.
                if (!((PageRangeFilter)filter).IncludesPage(PageIndex(), pageNumber))
                {
                    return false;
                }
            }
            else if (filter is PageAreaFilter && !((PageAreaFilter)filter).IntersectsArea(Bounds()))
            {
                // The area test uses the bounds captured in the constructor, not the source's
                // current region.
                return false;
            }
        }

        return true;
    }
}
