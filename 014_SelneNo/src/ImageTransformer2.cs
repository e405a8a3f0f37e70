/*
 * Applies rotate/flip, resize and background changes to a PsdImage layer by layer, with a path for
 * images that have no layers. Rotate transforms each layer's raster and vector paths, then the
 * vector path resources, and then updates the header for quarter turns. Both Resize overloads turn
 * their arguments into a target size plus old-to-new scale factors and pass them to ResizeLayers.
 * ResizeLayers works under a lock on the image and, at the end, writes the new size into the
 * header and passes a LayerRenderer.PsdImageLoader to the image.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Core.VectorPaths;

[Tag]
internal sealed class ImageTransformer2 : IImageTransform
{
    private readonly PsdImage image;

    public ImageTransformer2(PsdImage img)
    {
        this.image = img;
    }

    public void Rotate(RotateFlipType type)
    {
        // These two types are treated as no change, so the image is left untouched.
        if (type == RotateFlipType.RotateNoneFlipNone || type == RotateFlipType.Rotate180FlipXY)
            return;

        var rasterTransformContext = new List<PsdLayer>(this.image.GetLayers());
        if (rasterTransformContext.Count == 0)
        {
            // An image without layers is handed to the image's own cxco routine instead.
            this.image.cxco(type);
            return;
        }

        Point boundsTranslation = Point.Empty;
        foreach (var context in rasterTransformContext)
        {
            // The offset depends only on the image size and the type, so it is the same for every
            // layer.
            var contextCenter = RotationTransform2.GetRotatedOffset(this.image.Width, this.image.Height, type);
            boundsTranslation = contextCenter;

            ImageTransformer.ApplyRotateFlip(context, type, Point.Empty, boundsTranslation);
            ImageTransformer.TransformVectorPaths(context, type, DoublePoint3.GetEmpty(), new DoublePoint3(boundsTranslation));
        }

        PerformVectorTransform(type);

        // Header updates come after the layer and resource transforms, so those steps run on the
        // pre-rotation state. For a quarter turn, the value from bawc is saved, bawd gets bawa's
        // value, and bawb gets the saved value.
        if (IsRotated(type))
        {
            int currentWidth = this.image.GetPsdHeader().bawc();
            this.image.GetPsdHeader().bawd(this.image.GetPsdHeader().bawa());
            this.image.GetPsdHeader().bawb(currentWidth);
        }
    }

    public void Resize(int width, int height, ResizeType resizeType)
    {
        // The scale is old size over new size; for example, going from 200 to 100 pixels wide
        // gives scaleX = 2.
        double scaleX = (double) this.image.Width / width;
        double scaleY = (double) this.image.Height / height;
        this.ResizeLayers(width, height, scaleX, scaleY, resizeType);
        this.image.cwes(NullStubs.GetNullText());
    }

    public void Resize(double scaleX, double scaleY, ResizeType resizeType)
    {
        // This is the inverse of the other overload: a width of 200 with scaleX = 2 rounds to 100.
        var width = (int)Math.Round(this.image.Width / scaleX);
        var height = (int)Math.Round(this.image.Height / scaleY);
        this.ResizeLayers(width, height, scaleX, scaleY, resizeType);
        this.image.cwes(NullStubs.GetNullText());
    }

    public void SetBackground(float radius, bool expand, Color fill)
    {
        foreach (var layer in this.image.GetLayers())
        {
            DoublePoint3 center;
            DoublePoint3 boundsTranslation = default(DoublePoint3);
            Rectangle layerBounds = layer.GetRectangle();
            // The layer's centre is taken before the canvas is expanded, so it can be compared
            // with the centre afterwards.
            center = new DoublePoint3(layerBounds.Left + layerBounds.Width / 2.0, layerBounds.Top + layerBounds.Height / 2.0);
            ImageTransformer.ExpandCanvas(layer, this.image.Bounds);

            layer.cxcr(radius, expand, fill, false);
            ImageTransformer.TrimBackground(layer, fill);

            // Only when expand is set is the shift between the new and old layer centres passed
            // on; otherwise the translation stays at its default value.
            if (expand)
                boundsTranslation = new DoublePoint3(layer.GetLeft() + layer.Width/2.0, layer.GetTop() + layer.Height / 2.0) - center;

            ImageTransformer.RotateVectorPaths(layer, radius, center, boundsTranslation);
        }
    }

    public void Crop(Rectangle rectangle)
    {
    }

    /// <summary>
    /// Only smart object layers are changed. Both the matrix and the placed matrix move by the same
    /// translation, and then the rendered image is refreshed.
    /// </summary>
    internal static void OffsetVectorPath(PsdLayer context, Point translation)
    {
        if (context is SmartObjectLayer vectorContext)
        {
            vectorContext.SetMatrix(vectorContext.GetMatrix() - (PointF)translation);
            vectorContext.SetPlacedMatrix(vectorContext.GetPlacedMatrix() - (PointF)translation);
            vectorContext.RefreshRenderedImage();
        }
    }

    /// <summary>
    /// One transformer is reused for every layer, so its start rectangle is reset on each call.
    /// Width and height are kept at 1 or more, so a layer never shrinks to nothing.
    /// </summary>
    private static Rectangle GetVisibleBounds(RotateFlipTransform visibleBoundsTransformer, Rectangle layerBounds, double scaleX, double scaleY)
    {
        visibleBoundsTransformer.SetStartRectangle(layerBounds);
        visibleBoundsTransformer.Resize(scaleX, scaleY, ResizeType.None);
        return new Rectangle(
            visibleBoundsTransformer.GetFinalRectangle().Left,
            visibleBoundsTransformer.GetFinalRectangle().Top,
            Math.Max(1, visibleBoundsTransformer.GetFinalRectangle().Width),
            Math.Max(1, visibleBoundsTransformer.GetFinalRectangle().Height));
    }

    /// <summary>
    /// Returns true for the 90° and 270° variants, which swap width and height, and false for the
    /// 0° and 180° variants. Any other value throws an ImageException.
    /// </summary>
    private static bool IsRotated(RotateFlipType type)
    {
        switch (type)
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
                throw new ImageException(StringDecoder.DecodeString(312894723));
        }
    }

    private void PerformVectorTransform(RotateFlipType type)
    {
        // Only resources that carry vector path data are transformed, each one in the coordinates
        // of the current image size.
        foreach (PsdResource child in this.image.GetResources())
        {
            if (!(child is IVectorPathData vectorPathData))
                continue;

            var transformer = new VectorPathTransformer(vectorPathData, this.image.Width, this.image.Height);
            transformer.Rotate(type);
        }
    }

    private void ResizeLayers(int width, int height, double scaleX, double scaleY, ResizeType resizeType)
    {
        // The lock on cstk keeps the layer, header and render updates below together as one step.
        lock (this.image.cstk)
        {
            // The transformer is centred on the image, so every layer's visible bounds are scaled
            // about the same point.
            var visibleBoundsTransformer = new RotateFlipTransform(
                (int)Math.Round(this.image.Width / 2.0),
                (int)Math.Round(this.image.Height / 2.0));

            var layers = this.image.GetLayers();
            if (layers.Length == 0)
            {
                // Without layers, the cached image is resampled and the method returns early,
                // without the header update below.
                ImageResampler.ResizeCachedImageByType(this.image, width, height, resizeType);
                return;
            }

            for (int i = 0; i < layers.Length; i++)
            {
                PsdLayer layer = layers[i];
                // Groups and layers with empty bounds are resized but keep the rectangle that the
                // layer resize produced.
                bool canUpdateBounds = !layer.Bounds.IsEmpty && !(layer is PsdLayerGroup);
                ImageTransformer vectorContext = layer.cxck() as ImageTransformer;
                Rectangle layerBounds = layer.GetRectangle();
                // The visible bounds come from the rectangle as it was before the resize and are
                // set as the clip before cxcu runs.
                Rectangle visibleBounds = GetVisibleBounds(visibleBoundsTransformer, layerBounds, scaleX, scaleY);
                if (canUpdateBounds && vectorContext != null)
                    vectorContext.SetClipBounds(visibleBounds);

                layer.cxcu(scaleX, scaleY, resizeType);

                // Only if the layer resize produced a rectangle different from the computed
                // visible bounds are those bounds written back.
                if (canUpdateBounds && layer.GetRectangle() != visibleBounds)
                    layer.SetRectangle(visibleBounds);
            }

            this.image.GetPsdHeader().bawd(width);
            this.image.GetPsdHeader().bawb(height);
            var args = new LayerRenderer.PsdImageLoader(this.image);
            this.image.__nf0771defe08937e987712e51(args, null);
        }
    }
}
