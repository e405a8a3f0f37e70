/*
 * Applies rotate-flip, resize and rotate operations to a layered PSD image by transforming each
 * layer and then updating the image header. RotateFlip and Resize fall back to whole-image
 * routines when the image has no layers. Otherwise they change every layer, and RotateFlip also
 * rewrites vector path resources, before the header's width and height are written. Resize holds a
 * lock on the image's djxh object throughout and ends by reloading raster data.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Core.VectorPaths;
using PointD = Aspose.FileFormats.Psd.Projective.PointD;

[Label]
internal sealed class ImageTransformer : IImageTransform
{
    private readonly PsdImage2 image;

    public ImageTransformer(PsdImage2 image)
    {
        this.image = image;
    }

    public void RotateFlip(RotateFlipType rotateFlipType)
    {
        // These two values leave the picture unchanged, so the call returns at once.
        if (rotateFlipType == RotateFlipType.RotateNoneFlipNone || rotateFlipType == RotateFlipType.Rotate180FlipXY)
        {
            return;
        }

        var pixelsDataItems = new List<PsdLayer>(this.image.GetLayers());
        if (pixelsDataItems.Count == 0)
        {
            // With no layers, dpbj handles the whole operation, and the path and header steps
            // below are skipped.
            this.image.dpbj(rotateFlipType);
            return;
        }

        foreach (var item in pixelsDataItems)
        {
            // newSize comes from the unchanged image size, so every layer is mapped into the same
            // target with origin Point.Empty.
            var newSize = RotateFlipTransform.MapRotateFlipPoint(this.image.Width, this.image.Height, rotateFlipType);
            LayerTransformer.ApplyRotateFlip(item, rotateFlipType, Point.Empty, newSize);
            LayerTransformer.TransformVectorMask(item, rotateFlipType, PointD.djrr(), new PointD(newSize));
        }

        // Paths are transformed before the header changes, so VectorPathScaler still receives the
        // pre-rotation width and height.
        TransformPaths(rotateFlipType);

        if (IsVerticesOffsetsRequired(rotateFlipType))
        {
            // For quarter turns the header's width and height setters, as used in Resize, receive
            // ctqj() and the earlier ctql(). That earlier value is saved in i before the first
            // write.
            int i = this.image.GetHeader().ctql();
            this.image.GetHeader().ctqm(this.image.GetHeader().ctqj());
            this.image.GetHeader().ctqk(i);
        }
    }

    public void Resize(int newWidth, int newHeight, ResizeType resizeType)
    {
        // Scales are old size over new size, so shrinking 200 pixels to 100 gives 2.0; a new size
        // of zero gives an infinite double rather than an exception.
        var xScale = (double)this.image.Width / newWidth;
        var yScale = (double)this.image.Height / newHeight;

        this.Resize(newWidth, newHeight, xScale, yScale, resizeType);
        this.image.docc(NullStubs.NullText());
    }

    public void Resize(double widthScale, double heightScale, ResizeType resizeType)
    {
        // Math.Round rounds halves to even, so a width of 5 with scale 2.0 becomes 2, not 3.
        var width = (int)Math.Round(this.image.Width / widthScale);
        var height = (int)Math.Round(this.image.Height / heightScale);
        this.Resize(width, height, widthScale, heightScale, resizeType);
        this.image.docc(NullStubs.NullText());
    }

    public void Rotate(float angle, bool resizeProportionally, Color backgroundColor)
    {
        foreach (var item in this.image.GetLayers())
        {
            PointD prevCenter;
            PointD center;

            var rect = item.GetBounds();
            center = new PointD();
            // The centre is taken before rotation so the mask can be moved by how far the centre
            // shifts.
            prevCenter = new PointD(rect.Left + rect.Width / 2d, rect.Top + rect.Height / 2d);

            LayerTransformer.FitToBounds(item, this.image.Bounds);
            item.dpbm(angle, resizeProportionally, backgroundColor, false);
            LayerTransformer.TrimToColor(item, backgroundColor);

            // Only a proportional resize computes the centre offset; otherwise the zero PointD is
            // passed to ScaleVectorMask.
            if (resizeProportionally)
            {
                center = new PointD(item.GetLeft() + item.Width / 2d, item.GetTop() + item.Height / 2d) - prevCenter;
            }

            LayerTransformer.ScaleVectorMask(item, angle, prevCenter, center);
        }
    }

    public void Crop(Rectangle r)
    {
    }

    internal static void ShiftElement(PsdLayer layer, Point pos)
    {
        // Only raster layers move: both quads shift by minus pos and the layer refreshes, while
        // other layer types are left unchanged.
        PsdRasterImage rasterLayer = layer as PsdRasterImage;
        if (rasterLayer != null)
        {
            rasterLayer.SetProjectiveQuad(rasterLayer.GetProjectiveQuad() - (PointF)pos);
            rasterLayer.SetQuad(rasterLayer.GetQuad() - (PointF)pos);
            rasterLayer.TryRefresh();
        }
    }

    private static Rectangle ResizeResource(RectangleTransform tempResult, Rectangle bounds, double xScale, double yScale)
    {
        tempResult.SetSourceBounds(bounds);
        tempResult.Resize(xScale, yScale, ResizeType.None);

        // A size that scales below one is raised to one, so a resized layer never gets zero width
        // or height; left and top are kept as computed.
        int width = Math.Max(1, tempResult.GetResultBounds().Width);
        int height = Math.Max(1, tempResult.GetResultBounds().Height);

        return new Rectangle(tempResult.GetResultBounds().Left, tempResult.GetResultBounds().Top, width, height);
    }

    private static bool IsVerticesOffsetsRequired(RotateFlipType rotateFlipType)
    {
        switch (rotateFlipType)
        {
            case RotateFlipType.RotateNoneFlipNone:
            case RotateFlipType.Rotate180FlipNone:
            case RotateFlipType.RotateNoneFlipX:
            case RotateFlipType.Rotate180FlipX:
            case RotateFlipType.RotateNoneFlipY:
            case RotateFlipType.Rotate180FlipY:
            case RotateFlipType.RotateNoneFlipXY:
            case RotateFlipType.Rotate180FlipXY:
                return false;
            case RotateFlipType.Rotate90FlipNone:
            case RotateFlipType.Rotate270FlipNone:
            case RotateFlipType.Rotate90FlipX:
            case RotateFlipType.Rotate270FlipX:
            case RotateFlipType.Rotate90FlipY:
            case RotateFlipType.Rotate270FlipY:
            case RotateFlipType.Rotate90FlipXY:
            case RotateFlipType.Rotate270FlipXY:
                return true;
            default:
                // Any value not listed in the switch throws ImageException.
                throw new SelneNo.CoreExceptions.ImageException("Invalid RotateFlipType");
        }
    }

    private void TransformPaths(RotateFlipType rotateFlipType)
    {
        foreach (BinaryRecord item in this.image.GetImageResources())
        {
            if (item is IVectorPathData)
            {
                // Only resources implementing IVectorPathData are touched, each through its own
                // scaler built with the current image size.
                var newVectorPathSource = new VectorPathScaler((IVectorPathData)item, this.image.Width, this.image.Height);
                newVectorPathSource.RotateFlip(rotateFlipType);
            }
        }
    }

    private void Resize(int newWidth, int newHeight, double xScale, double yScale, ResizeType resizeType)
    {
        lock (this.image.djxh)
        {
            var pixelsDataItems = this.image.GetLayers();
            // One RectangleTransform, seeded with the halved image size, is shared by all layers
            // through ResizeResource, which sets its source bounds anew on each call.
            var tempResult = new RectangleTransform((int)Math.Round(this.image.Width / 2d), (int)Math.Round(this.image.Height / 2d));
            if (pixelsDataItems.Length == 0)
            {
                // there is no layer data, resize only the image itself.
                ImageResampler3.ResizeCachedImage(this.image, newWidth, newHeight, resizeType);
                return;
            }

            Rectangle unscaled;
            for (int i = 0; i < pixelsDataItems.Length; i++)
            {
                var item = pixelsDataItems[i];
                // Empty-bounded layers and groups are resized but keep whatever bounds dpbp leaves
                // them with.
                bool shouldRefreshPath = !item.Bounds.IsEmpty
                    && !(item is PsdLayerGroup);

                // Cache the unscaled bounding rect
                // and use that to remap location.
                var layerTransformer = item.dpbf() as LayerTransformer;
                unscaled = item.GetBounds();
                var scaled = ResizeResource(tempResult, unscaled, xScale, yScale);

                if (shouldRefreshPath && layerTransformer != null)
                {
                    layerTransformer.SetBounds(scaled);
                }

                item.dpbp(xScale, yScale, resizeType);
                // The precomputed rectangle is enforced after dpbp only when the layer's own
                // result differs from it.
                if (shouldRefreshPath && item.GetBounds() != scaled)
                {
                    item.SetBounds(scaled);
                }
            }

            // The header gets the new size only after every layer is resized, and the raster data
            // is reloaded last.
            this.image.GetHeader().ctqm(newWidth);
            this.image.GetHeader().ctqk(newHeight);

            ImageLoaders.RasterImageLoader loader = new ImageLoaders.RasterImageLoader(this.image);
            this.image.dmqx(loader, null);
        }
    }
}
