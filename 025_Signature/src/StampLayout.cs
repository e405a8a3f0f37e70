/*
 * Arranges a stamp's drawable elements inside a scaled rectangle. The constructor does all the
 * layout. Outer lines become concentric shapes from the edge inward, each advancing a shared
 * offset. Visible inner lines are then stacked downward and centered vertically in the area left
 * inside the rings. Draw renders items in insertion order, so outer shapes are drawn before inner
 * lines.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

internal sealed class StampLayout
{
    private StampSignOptions options;
    private Stream signature;
    private Rectangle bounds;
    private List<StampElement> items;
    internal double scale = 1d;

    public StampLayout(StampSignOptions options, Stream signature, Rectangle bounds, double scale = 1d)
    {
        SetOptions(options);
        SetSignature(signature);
        SetItems(new List<StampElement>());
        this.scale = scale;
        // The bounds are scaled here, and inner line heights are scaled by the same factor, so the
        // whole layout is in scaled pixels.
        SetBounds(DrawingHelpers2.ScaleRectangle(bounds, this.scale));

        int offset = 0;
        // Outer lines stop once the offset reaches half the smaller side, for example 50 for
        // 200x100. The check happens before each shape, so the last one added may push the offset
        // past this limit.
        int maxOffset = Math.Min(GetBounds().Width / 2, GetBounds().Height / 2);
        for (int i = 0; i < options.OuterLines.Count; i++)
        {
            StampLine outerLine = options.OuterLines[i];
            if (outerLine != null && outerLine.Visible && outerLine.Height > 0 && offset < maxOffset)
            {
                // The helper receives the offset by reference and moves it inward. The offset then
                // becomes the margin of the inner area.
                StampElement element = DrawingHelpers2.CreateStampShape(options.StampType, outerLine, GetBounds(), ref offset, this.scale);
                Items().Add(element);
            }
        }

        Rectangle innerArea = new Rectangle(offset, offset, GetBounds().Width - offset * 2, GetBounds().Height - offset * 2);
        if (innerArea.Width > 0 && innerArea.Height > 0)
        {
            int totalHeight = 0;
            for (int i = 0; i < options.InnerLines.Count; i++)
            {
                StampLine innerLine = options.InnerLines[i];
                if (innerLine != null && innerLine.Visible && innerLine.Height > 0)
                {
                    totalHeight += DrawingHelpers2.ScaleInt(innerLine.Height, this.scale);
                }
            }
            int bottom = innerArea.Y + innerArea.Height;
            // For example, an inner height of 100 with lines totalling 40 gives a start 30 lower.
            // Lines that overflow the area start at its top.
            int verticalOffset = totalHeight >= innerArea.Height ? 0 : (innerArea.Height - totalHeight) / 2;
            offset += verticalOffset;
            for (int i = 0; i < options.InnerLines.Count; i++)
            {
                StampLine innerLine = options.InnerLines[i];
                if (innerLine != null && innerLine.Visible && innerLine.Height > 0)
                {
                    int lineHeight = DrawingHelpers2.ScaleInt(innerLine.Height, this.scale);
                    // A line that would cross the bottom is skipped, but a later, shorter line may
                    // still fit.
                    if (offset + lineHeight <= bottom)
                    {
                        StampLineRenderer lineRenderer = new StampLineRenderer(innerLine, this.scale);
                        lineRenderer.Bounds = DrawingHelpers2.CalculateStampBounds(options, GetBounds(), innerArea, offset, lineHeight);
                        Items().Add(lineRenderer);
                        offset += lineHeight;
                    }
                }
            }
        }
    }

    private StampSignOptions GetOptions()
    {
        return options;
    }

    private void SetOptions(StampSignOptions value)
    {
        options = value;
    }

    private Stream GetSignature()
    {
        return signature;
    }

    private void SetSignature(Stream value)
    {
        signature = value;
    }

    private Rectangle GetBounds()
    {
        return bounds;
    }

    private void SetBounds(Rectangle value)
    {
        bounds = value;
    }

    internal List<StampElement> Items()
    {
        return items;
    }

    internal void SetItems(List<StampElement> value)
    {
        items = value;
    }

    public void Draw(Graphics graphics)
    {
        foreach (StampElement item in Items())
        {
            item.Draw(graphics);
        }
    }
}
