/*
 * Returns an element whose data is a PNG render of the original when its image kind, effects or
 * cropping need it, and returns other elements unchanged. Bytes from cfdk are used when present.
 * Otherwise the element is rendered and the bytes are stored in the dictionary under that element.
 * Either way a new node is built from the bytes and the original's bwhf and bwhe.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;

internal sealed partial class SerializedElementCache
{
    /// <summary>
    /// This holds the PNG bytes produced by Render, keyed by the element they were made from.
    /// </summary>
    private readonly Dictionary<ElementNode5, byte[]> cache = new();

    public ElementNode5 Resolve(ElementNode5 element)
    {
        if (!NeedsRendering(element))
        {
            return element;
        }

        // When cfdk gives no data, the element is rendered and the result stored before the node
        // is rebuilt.
        byte[] data = cfdk(element);
        if (data == null)
        {
            data = Render(element);
            cache[element] = data;
        }

        return CreateWithData(element, data);
    }

    private static bool NeedsRendering(ElementNode5 element)
    {
        // Three checks are made in order, and any one of them is enough: the image kind reported
        // by bywb, effects, and cropping against the raster size.
        ImageKind kind = ImageDecoder.bywb(element.bfec());
        RasterMetrics metrics = ImageDecoder.bywb(element.bfec(), kind);
        if (ImageDecoder.bywb(kind))
        {
            return true;
        }

        if (HasEffects(element))
        {
            return true;
        }

        return IsCropped(element.bfef(), metrics);
    }

    private static bool HasEffects(ElementNode5 element)
    {
        // float.MinValue marks bfed as unset, and any other value below 1, such as 0.5, counts as
        // an effect. Any non-null bfee also counts.
        return (element.bfed() != float.MinValue && element.bfed() < 1f) ||
               element.bfee() != null;
    }

    private static bool IsCropped(RectangleF bounds, RasterMetrics metrics)
    {
        // Empty bounds mean no crop. Otherwise, any offset or size difference counts: bounds of
        // (0,0,100,50) on a 100x50 raster are not cropped, while (10,0,90,50) is.
        if (bounds.IsEmpty)
        {
            return false;
        }

        return bounds.Left != 0 ||
               bounds.Top != 0 ||
               bounds.Width != metrics.GetWidth() ||
               bounds.Height != metrics.GetHeight();
    }

    /// <summary>
    /// The checks go from cheapest to dearest: reference identity, bfec, bfed, the colour arrays
    /// element by element, and finally the bounds.
    /// </summary>
    private static bool AreEqual(ElementNode5 first, ElementNode5 second)
    {
        if (first == second)
        {
            return true;
        }

        if (first.bfec() != second.bfec())
        {
            return false;
        }

        if (first.bfed() != second.bfed())
        {
            return false;
        }

        if (!ColorsEqual(first.bfee(), second.bfee()))
        {
            return false;
        }

        if (!BoundsEqual(first.bfef(), second.bfef()))
        {
            return false;
        }

        return true;
    }

    private static bool BoundsEqual(RectangleF first, RectangleF second)
    {
        // RectangleF is empty when its width or height is not positive, so two such rectangles
        // count as equal even if their locations differ.
        if (first.IsEmpty && second.IsEmpty)
        {
            return true;
        }

        return first == second;
    }

    private static bool ColorsEqual(ArgbColor3[] first, ArgbColor3[] second)
    {
        // Two null arrays count as equal, a null and a non-null never do, and arrays of different
        // length are unequal before any element is compared.
        if (first is null && second is null)
        {
            return true;
        }

        if (first is null || second is null)
        {
            return false;
        }

        if (first.Length != second.Length)
        {
            return false;
        }

        for (int i = 0; i < first.Length; i++)
        {
            if (!ArgbColor3.IsEqual(first[i], second[i]))
            {
                return false;
            }
        }

        return true;
    }

    private static ElementNode5 CreateWithData(ElementNode5 element, byte[] data)
    {
        ElementNode5 result = new ElementNode5(data, element.bwhf());
        result.bwhe(element.bwhe());
        return result;
    }

    private static byte[] Render(ElementNode5 element)
    {
        // The canvas draws the element and writes it to an in-memory stream as PNG, and those
        // bytes become the new element data.
        using (BitmapCanvas canvas = new BitmapCanvas(element))
        using (MemoryStream ms = new())
        {
            canvas.cebr(ms, ImageKind.Png);

            return StreamUtils.ReadAllBytes(ms);
        }
    }
}
