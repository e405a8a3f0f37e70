/*
 * Builds the default resource list for a shape layer and rasterizes a shape layer into an int
 * pixel array. Rasterizing first picks a fill mask: the vector path mask alone, the layer mask
 * alone, or the two multiplied together. It then marks each covered pixel inside the requested
 * bounds with one fixed value and leaves every other pixel 0.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.StrokeResources;

/// Helper for building shape layer resources and pixels.
internal static class ShapeLayerHelper
{
    internal static LayerResource[] CreateLayerResources(int metadataXmlContainer)
    {
        List<LayerResource> layer_resources = new List<LayerResource>();
        // The luni resource with an empty name comes first and the lnsr resource comes last, with
        // the default and three vector resources between them in this order.
        layer_resources.Add(LayerResourceFactory.CreateLuniResource(string.Empty));
        layer_resources.AddRange(LayerResourceFactory.CreateDefaultResources(metadataXmlContainer));
        layer_resources.Add(new VsmsResource());
        layer_resources.Add(new VstkResource());
        layer_resources.Add(new VscgResource());
        layer_resources.Add(LayerResourceFactory.CreateLnsrResource(LnsrResourceType.Layr));
        return layer_resources.ToArray();
    }

    internal static PixelsData RasterizeShapeLayer(ShapeLayer layer, Rectangle bounds)
    {
        if (layer == null)
        {
            throw new System.ArgumentNullException(nameof(layer));
        }

        // The mask may cover a different rectangle than bounds; RenderMaskPixels reconciles the
        // two.
        Pair<ChunkedByteArray, Rectangle> path = GetFillMask(layer);
        int[] pixelsData = RenderMaskPixels(path.First(), path.Second(), bounds);
        return new PixelsData(pixelsData, bounds);
    }

    private static Pair<ChunkedByteArray, Rectangle> GetFillMask(ShapeLayer layer)
    {
        if (layer == null)
        {
            throw new System.ArgumentNullException(nameof(layer));
        }

        if (layer.LayerMaskData == null)
        {
            // A layer without mask data is filled from its vector path alone.
            return GetMaskByPathData(layer);
        }

        // Only the low byte of Flags is tested; any nonzero value makes the layer mask replace the
        // path mask entirely.
        if ((byte)layer.LayerMaskData.Flags != 0)
        {
            return new Pair<ChunkedByteArray, Rectangle>(layer.LayerMaskData.GetMaskData(), layer.LayerMaskData.MaskRectangle);
        }

        Pair<ChunkedByteArray, Rectangle> default_path = GetMaskByPathData(layer);

        // When the flags are zero, the path mask and the layer mask are multiplied into one alpha
        // mask with its own rectangle.
        Pair<byte[], Rectangle> path = ImageBlender.MultiplyAlphaMask(default_path.First(), default_path.Second(), layer.LayerMaskData.GetMaskData(), layer.LayerMaskData.MaskRectangle);
        return new Pair<ChunkedByteArray, Rectangle>(new ChunkedByteArray(path.First()), path.Second());
    }

    private static Pair<ChunkedByteArray, Rectangle> GetMaskByPathData(ShapeLayer layer)
    {
        if (layer == null)
        {
            throw new System.ArgumentNullException(nameof(layer));
        }

        VectorPathDataResource path_resource = layer.GetResource(typeof(VectorPathDataResource)) as VectorPathDataResource;
        if (path_resource == null)
        {
            // A missing path resource is an error rather than an empty mask.
            throw new System.InvalidOperationException($"Path data can not be loaded by {nameof(VectorPathDataResource)} to compose Shape Layer!");
        }

        // The rasterizer is sized to the container's width and height, and the mask rectangle
        // comes from the rasterizer itself.
        PathRasterizer parsed_data = new PathRasterizer(path_resource, layer.Container.Width, layer.Container.Height);
        return new Pair<ChunkedByteArray, Rectangle>(parsed_data.RenderMask(true), parsed_data.GetBounds());
    }

    internal static int[] RenderMaskPixels(ChunkedByteArray mask, Rectangle mask_bounds, Rectangle data_bounds)
    {
        if (mask == null)
        {
            throw new System.ArgumentNullException(nameof(mask));
        }

        // Only the overlap of the two rectangles is visited; if they do not overlap, the output
        // stays all zero.
        Rectangle bounds = Rectangle.Intersect(mask_bounds, data_bounds);
        // The output covers data_bounds row by row, so pixels outside the mask keep the value 0.
        int[] output = new int[data_bounds.Height * data_bounds.Width];
        for (int y = bounds.Top; y < bounds.Bottom; y++)
        {
            // row offsets
            int mask_row_offset = (y - mask_bounds.Top) * mask_bounds.Width;
            int row_offset = (y - data_bounds.Top) * data_bounds.Width;

            for (int x = bounds.Left; x < bounds.Right; x++)
            {
                // For example, with mask_bounds at left 10, top 10 and width 100, the point x =
                // 15, y = 12 gives 5 + 200 = 205.
                int mask_index = (x - mask_bounds.Left) + mask_row_offset;
                // The uint cast rejects negative and too-large indices in one test, and any
                // nonzero mask byte counts as fully covered.
                if ((uint)mask_index < (uint)mask.GetLength() && mask[(long)mask_index] > 0)
                {
                    int index = (x - data_bounds.Left) + row_offset;
                    output[index] = unchecked((int)0xffff0000);
                }
            }
        }

        return output;
    }
}
