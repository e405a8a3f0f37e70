/*
 * Applies geometric edits to a PSD layer: quarter-turn rotations and flips, rotation by any angle,
 * resizing and cropping. If the layer belongs to a group in the registry (group id above zero),
 * the edit goes to every non-empty layer of that group instead. Each such layer is first expanded
 * onto the union of the group's rectangles, then edited, then trimmed back to its visible content.
 * Static helpers keep layer masks and their RLE-encoded channel records (ids -2 and -3), text
 * transforms, vector path knots, origin shape data and smart object matrices consistent with the
 * new pixel geometry. Apart from GetClipBounds, only resizing reads the stored clip rectangle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Core.VectorPaths;
using SelneNo.FileFormats.Psd;

#pragma warning disable CS1591, CS0660, CS0661, CS0693
/// <summary>
/// Stateful editor for one layer. The public operations choose between the group path and the
/// single-layer path, and the static helpers do the per-layer work.
/// </summary>
[Tag]
internal sealed class ImageTransformer : IImageTransform
{
    /// <summary>
    /// Layer edited on the single-layer path; its group id also selects the group on the group
    /// path.
    /// </summary>
    private readonly PsdLayer _imgSource;
    /// <summary>
    /// May be null, in which case every operation edits _imgSource alone.
    /// </summary>
    private readonly LayerGroupRegistry _layerGroups;
    /// <summary>
    /// Starts as Rectangle.Empty. When non-empty, ResizeLayer assigns this area as each resized
    /// layer's rectangle instead of recentring the layer.
    /// </summary>
    private Rectangle _cropDocumentArea;

    public ImageTransformer(PsdLayer img, LayerGroupRegistry layerGroups)
    {
        _imgSource = img;
        _cropDocumentArea = Rectangle.Empty;
        _layerGroups = layerGroups;
    }

    public Rectangle GetClipBounds()
    {
        return _cropDocumentArea;
    }

    public void SetClipBounds(Rectangle area)
    {
        _cropDocumentArea = area;
    }

    /// <summary>
    /// Rotates, flips, or rotates and flips the image.
    /// </summary>
    /// <param name="rotateFlipType">Type of the rotate flip.</param>
    public void Rotate(RotateFlipType rotateFlipType)
    {
        Rectangle combinedBounds;
        Rectangle layerBounds;
        // Grouped layers are all expanded to the same combined rectangle, so they rotate about one
        // shared frame and keep their relative placement.
        if (_layerGroups != null && _layerGroups.GetGroupId(_imgSource) > 0)
        {
            PsdLayer[] layers = _layerGroups.GetLayersInGroup(_layerGroups.GetGroupId(_imgSource));
            combinedBounds = CalculateCombineBounds(layers);
            foreach (PsdLayer layer in layers)
            {
                layerBounds = layer.Bounds;
                if (!layerBounds.IsEmpty)
                {
                    ExpandCanvas(layer, combinedBounds);
                    // The offset depends only on the combined size and the rotate type, so it is
                    // the same for every layer in the group. The combined location serves as the
                    // pivot.
                    Point offset = RotationTransform2.GetRotatedOffset(combinedBounds.Width, combinedBounds.Height, rotateFlipType);
                    RotateFlipLayer(layer, rotateFlipType, combinedBounds.Location, offset);
                    // Trimming removes the empty margins added by ExpandCanvas, so each layer ends
                    // up bounded by its own rotated content.
                    FitToContent(layer);
                }
            }
            return;
        }

        // Single layer: the offset comes from the user mask rectangle if there is one, else from
        // the mask segment bounds, else from the layer bounds. The pivot is the layer's own
        // location.
        Point point = ExactCoordinates(_imgSource, rotateFlipType);
        layerBounds = _imgSource.GetRectangle();
        RotateFlipLayer(_imgSource, rotateFlipType, layerBounds.Location, point);
    }

    /// <summary>
    /// Resizes the specified width.
    /// </summary>
    /// <param name="newWidth">The new width.</param>
    /// <param name="newHeight">The new height.</param>
    /// <param name="resizeType">Type of the resize.</param>
    public void Resize(int newWidth, int newHeight, ResizeType resizeType)
    {
        // Ratios are old size over new size. For example, 200x100 resized to 100x50 gives ratioX =
        // ratioY = 2. A zero new dimension divides a double by zero and yields infinity rather
        // than throwing.
        double ratioX = (double)_imgSource.Width / newWidth;
        double ratioY = (double)_imgSource.Height / newHeight;
        ResizeImpl(newWidth, newHeight, ratioX, ratioY, resizeType);
    }

    /// <summary>
    /// Resizes the specified width.
    /// </summary>
    /// <param name="ratioX">The ratio X.</param>
    /// <param name="ratioY">The ratio Y.</param>
    /// <param name="resizeType">Type of the resize.</param>
    public void Resize(double ratioX, double ratioY, ResizeType resizeType)
    {
        // Inverse of the other overload: each new dimension is the old one divided by the ratio,
        // rounded, and clamped to at least 1. Width 101 with ratio 2 gives Math.Round(50.5) = 50
        // under banker's rounding; ratio 1000 gives 1.
        int newWidth = Math.Max((int)Math.Round(_imgSource.Width / ratioX), 1);
        int newHeight = Math.Max((int)Math.Round(_imgSource.Height / ratioY), 1);
        ResizeImpl(newWidth, newHeight, ratioX, ratioY, resizeType);
    }

    /// <summary>
    /// Rotates the image by the specified angle.
    /// </summary>
    /// <param name="angle">The angle.</param>
    /// <param name="resizeProportionally">if set to <c>true</c> [resize proportionally].</param>
    /// <param name="backgroundColor">Color of the background.</param>
    public void SetBackground(float angle, bool resizeProportionally, Color backgroundColor)
    {
        Rectangle combinedBounds;
        // Each grouped layer is expanded to the combined rectangle before rotating. Because
        // RotateLayer pivots on the layer rectangle's centre, every layer then turns about the
        // centre of the group.
        if (_layerGroups != null && _layerGroups.GetGroupId(_imgSource) > 0)
        {
            PsdLayer[] layers = _layerGroups.GetLayersInGroup(_layerGroups.GetGroupId(_imgSource));
            combinedBounds = CalculateCombineBounds(layers);
            foreach (PsdLayer layer in layers)
            {
                if (!layer.Bounds.IsEmpty)
                {
                    ExpandCanvas(layer, combinedBounds);
                    RotateLayer(layer, angle, resizeProportionally, backgroundColor);
                    FitToContent(layer);
                }
            }
            return;
        }

        // A single layer rotates about the centre of its own rectangle.
        RotateLayer(_imgSource, angle, resizeProportionally, backgroundColor);
    }

    /// <summary>
    /// Crops the image.
    /// </summary>
    /// <param name="area">The area.</param>
    public void Crop(Rectangle area)
    {
        Rectangle combinedBounds;
        // Expanding every grouped layer to the combined bounds first means the one crop area cuts
        // each layer in the same coordinate frame.
        if (_layerGroups != null && _layerGroups.GetGroupId(_imgSource) > 0)
        {
            PsdLayer[] layers = _layerGroups.GetLayersInGroup(_layerGroups.GetGroupId(_imgSource));
            combinedBounds = CalculateCombineBounds(layers);
            foreach (PsdLayer layer in layers)
            {
                if (!layer.Bounds.IsEmpty)
                {
                    ExpandCanvas(layer, combinedBounds);
                    CropLayer(layer, area);
                    FitToContent(layer);
                }
            }
            return;
        }
        // Single-layer crop; CropLayer shifts the layer edges by the area's origin after cropping
        // the pixels.
        CropLayer(_imgSource, area);
    }

    /// <summary>
    /// The text transform is updated first and vector path data last, whether or not pixels were
    /// touched. Because &amp;&amp; binds tighter than ||, pixels and masks are processed for a
    /// non-group layer with area, and also for any layer, group or not, that has mask data.
    /// Quarter-turn cases build their processor with height and width swapped and pass swapSize
    /// true, so the masks are remapped into transposed buffers.
    /// </summary>
    internal static void ApplyRotateFlip(PsdLayer layer, RotateFlipType rotateFlipType, Point location, Point point)
    {
        RotateTextTransform(layer, rotateFlipType);

        if (!(layer is PsdLayerGroup) && layer.Bounds.HasArea || layer.GetLayerMaskData() != null)
        {
            // Kept outside the switch so the finally block can dispose whichever processor the
            // chosen case created, even if TransformPixels throws.
            PixelProcessorBase processor = null;
            try
            {
                switch (rotateFlipType)
                {
                    case RotateFlipType.Rotate180FlipNone:
                        {
                            processor = new RotatedRegionWriter(layer.Width, layer.Height);
                            TransformPixels(layer, processor, rotateFlipType, Rotate180Index, location, point, false);
                            break;
                        }
                    case RotateFlipType.Rotate180FlipX:
                        {
                            processor = new ParallelStreamWriter(layer.Width, layer.Height);
                            TransformPixels(layer, processor, rotateFlipType, FlipYIndex, location, point, false);
                            break;
                        }
                    case RotateFlipType.RotateNoneFlipX:
                        {
                            processor = new RotatePixelProcessor(layer.Width, layer.Height);
                            TransformPixels(layer, processor, rotateFlipType, FlipXIndex, location, point, false);
                            break;
                        }
                    case RotateFlipType.Rotate270FlipNone:
                        {
                            processor = new ParallelRasterRotator(layer.Height, layer.Width);
                            TransformPixels(layer, processor, rotateFlipType, Rotate270Index, location, point, true);
                            break;
                        }
                    case RotateFlipType.Rotate270FlipX:
                        {
                            processor = new RotatingProcessor(layer.Height, layer.Width);
                            TransformPixels(layer, processor, rotateFlipType, Rotate270FlipXIndex, location, point, true);
                            break;
                        }
                    case RotateFlipType.Rotate90FlipNone:
                        {
                            processor = new RotatedPixelWriter(layer.Height, layer.Width);
                            TransformPixels(layer, processor, rotateFlipType, Rotate90Index, location, point, true);
                            break;
                        }
                    case RotateFlipType.Rotate90FlipX:
                        {
                            processor = new ParallelPixelCopier(layer.Height, layer.Width);
                            TransformPixels(layer, processor, rotateFlipType, Rotate90FlipXIndex, location, point, true);
                            break;
                        }
                    case RotateFlipType.RotateNoneFlipNone:
                        {
                            // Returning inside the try still runs the finally block (processor is
                            // null there), but it skips SetModified and the vector path update.
                            return;
                        }
                    default:
                        {
                            // Any rotate type not listed, such as a flip in both axes, is rejected
                            // with an ImageException.
                            throw new ImageException(StringDecoder.DecodeString(312894723));
                        }
                }

                // Reached only after one of the seven transforming cases succeeds.
                layer.SetModified(true);
            }
            finally
            {
                if (processor != null)
                {
                    processor.Dispose();
                }
            }
        }

        RotateVectorPathData(layer, rotateFlipType);
    }

    /// <summary>
    /// Pads a layer out to the given bounds. The layer's pixels are copied into a zeroed canvas of
    /// bounds.Size, at the layer's offset inside bounds. For example, a 5x5 layer at (10,20) inside
    /// bounds (0,0,50,50) lands at canvas offset (10,20). Zero ARGB values are fully transparent,
    /// so the padding is empty.
    /// </summary>
    internal static void ExpandCanvas(PsdLayer layer, Rectangle bounds)
    {
        // Pixels must be loaded before SetRectangle below changes which region Bounds describes.
        int[] pixels = layer.LoadArgb32Pixels(layer.Bounds);
        int[] canvas = new int[bounds.Width * bounds.Height];
        var offset = new Point(layer.GetLeft() - bounds.X, layer.GetTop() - bounds.Y);
        PixelCompositor.CopyIntersectingRows(
                canvas,
                new Rectangle(Point.Empty, bounds.Size),
                pixels,
                new Rectangle(offset, layer.Size));

        layer.SetRectangle(bounds);
        layer.SaveArgb32Pixels(new Rectangle(Point.Empty, bounds.Size), canvas);
    }

    internal static void FitToContent(PsdLayer layer)
    {
        TrimBackground(layer, Color.Empty);
    }

    /// <summary>
    /// CropInternal measures the content rectangle in layer-local coordinates, so it is shifted by
    /// the layer rectangle's position before being applied. Content found at (3,4) in a layer
    /// placed at (100,50) becomes a rectangle at (103,54).
    /// </summary>
    internal static void TrimBackground(PsdLayer layer, Color bkColor)
    {
        // Read before SetRectangle, so the copy comes from the untrimmed pixel grid.
        int[] pixels = layer.LoadArgb32Pixels(layer.Bounds);
        Rectangle contentBounds = CropInternal(layer, bkColor);
        int[] cropped = PixelCompositor.CopyRegion(pixels, layer.Bounds, contentBounds);
        contentBounds.X += layer.GetRectangle().X;
        contentBounds.Y += layer.GetRectangle().Y;
        layer.SetRectangle(contentBounds);
        layer.SaveArgb32Pixels(new Rectangle(Point.Empty, contentBounds.Size), cropped);
    }

    /// <summary>
    /// Regenerates the mask channel records: -2 from the segment's image data, and additionally -3
    /// from the user mask when the segment is a LayerMaskInfo. Without any segment the dictionary
    /// stays empty, so MergeThumbnails only strips existing -2 and -3 channels. The early returns
    /// leave the channel list untouched.
    /// </summary>
    internal static void RebuildLayerBlocks(PsdLayer layer)
    {
        ImageSegment segment = layer.GetLayerMaskData();
        var channels = new Dictionary<int, PsdChannelInfo>(2);
        if (segment != null)
        {
            LayerMaskInfo maskInfo = segment as LayerMaskInfo;
            if (maskInfo == null)
            {
                if (segment.GetImageData() == null)
                {
                    return;
                }

                // When this flag is set, the mask is reapplied from the vector path at the
                // document size. The segment is then fetched again so the thumbnail encodes the
                // mask as it stands after that call.
                if ((segment.GetFlags() & PixelFormat2.MaskFromRenderedData) != 0)
                {
                    VectorPathDataBase pathData = (VectorPathDataBase)layer.GetResourceByType(typeof(VectorPathDataBase));
                    PsdLoader2.ApplyLayerMask(layer, pathData, layer.GetHeader().GetWidth(), layer.GetHeader().GetHeight());
                    segment = layer.GetLayerMaskData();
                }

                channels[-2] = CreateThumbnail(
                    layer.GetHeader().GetBitDepth(),
                    layer.GetHeader().Version,
                    segment.GetWidth(),
                    segment.GetHeight(),
                    segment.GetImageData(),
                    -2);
            }
            else
            {
                if (maskInfo.GetUserMaskData() == null)
                {
                    return;
                }

                // BuildMaskData stores the combined mask as the segment's image data and resets
                // its bounds. Since maskInfo and segment are the same object here, the -2 record
                // below encodes that combined result.
                BuildMaskData(layer);
                Rectangle maskRect = maskInfo.GetRectangle();
                channels[-3] = CreateThumbnail(
                    layer.GetHeader().GetBitDepth(),
                    layer.GetHeader().Version,
                    maskRect.Width,
                    maskRect.Height,
                    maskInfo.GetUserMaskData(),
                    -3);
                channels[-2] = CreateThumbnail(
                    layer.GetHeader().GetBitDepth(),
                    layer.GetHeader().Version,
                    segment.GetWidth(),
                    segment.GetHeight(),
                    segment.GetImageData(),
                    -2);
            }
        }
        // Existing -2 and -3 records are replaced by the ones built above; all other channels are
        // kept.
        layer.SetChannels(MergeThumbnails(layer.GetChannels(), channels));
    }

    /// <summary>
    /// Requires the layer's mask data to be a LayerMaskInfo. The vector path is rasterized at the
    /// document size. With the mask enabled, the user mask and vector mask are combined over the
    /// union of their rectangles; with it disabled, the vector mask alone is used. The result
    /// becomes the mask's image data, and its bounds are set to match.
    /// </summary>
    internal static byte[] BuildMaskData(PsdLayer layer)
    {
        LayerMaskInfo maskInfo = (LayerMaskInfo)layer.GetLayerMaskData();
        if (maskInfo.GetUserMaskData() == null)
        {
            return null;
        }

        byte[] maskData;
        Rectangle vectorBounds, unionRect;
        byte[] vectorMask;
        int width = layer.GetHeader().GetWidth();
        int height = layer.GetHeader().GetHeight();
        VectorPathRasterizer rasterizer = new VectorPathRasterizer((VectorPathDataBase)layer.GetResourceByType(typeof(VectorPathDataBase)), width, height);
        vectorBounds = rasterizer.GetMaskBounds();
        vectorMask = rasterizer.RasterizeMask(true);

        if ((maskInfo.GetFlags2() & PixelFormat2.MaskDisabled) == 0)
        {
            Rectangle userMaskRect = maskInfo.GetRectangle();
            // For example, a user mask at (10,10,20,20) and vector bounds (25,5,10,10) give a
            // union of (10,5,25,25), so the buffer holds 625 bytes.
            unionRect = Rectangle.Union(maskInfo.GetRectangle(), vectorBounds);
            maskData = new byte[unionRect.Width * unionRect.Height];

            // A new byte array is already all zeros, so a fill is needed only for a non-zero
            // background value.
            if (maskInfo.GetBackgroundColor() != 0)
            {
                ApplyTransparentColor(maskData, maskInfo.GetBackgroundColor());
            }

            ApplyRealUserMask(maskData, unionRect, maskInfo.GetUserMaskData(), userMaskRect);

            ArrayUtils2.CloneBytes(maskInfo.GetUserMaskData());

            // The rasterized vector mask is applied over the union buffer after the user mask has
            // been placed in it.
            PartialArgbLoader3 loader = new PartialArgbLoader3(vectorMask, vectorBounds);

            loader.ApplyAlphaMask(unionRect, maskData);

            maskInfo.SetBounds(unionRect);
        }
        else
        {
            maskData = vectorMask;

            maskInfo.SetBounds(vectorBounds);
        }

        maskInfo.SetImageData(maskData);

        return maskData;
    }

    /// <summary>
    /// Only smart object layers carry these matrices. Both corner sets are rotated or flipped about
    /// the centre and then translated by offset. The first uses the mirroring setting from the
    /// constructor; the placed matrix is transformed with mirroring turned off. RotateFlipLayer
    /// passes a zero offset.
    /// </summary>
    internal static void TransformVectorPaths(PsdLayer layer, RotateFlipType rotateFlipType, DoublePoint3 center, DoublePoint3 offset)
    {
        SmartObjectLayer smartObject = layer as SmartObjectLayer;
        if (smartObject == null)
        {
            return;
        }

        // The same rotator is reused for both matrices, reloading the corners before each
        // transform.
        ImageRotator rotator = new ImageRotator(center.GetX(), center.GetY(), true);
        rotator.SetCorners(smartObject.GetMatrix());
        rotator.RotateFlip(rotateFlipType);
        Quadrilateral corners = rotator.GetTransformedCorners();
        smartObject.SetMatrix(corners.Translate(offset));
        rotator.SetCorners(smartObject.GetPlacedMatrix());
        rotator.SetMirrored(false);
        rotator.RotateFlip(rotateFlipType);
        corners = rotator.GetTransformedCorners();
        smartObject.SetPlacedMatrix(corners.Translate(offset));
        smartObject.RefreshRenderedImage();
    }

    /// <summary>
    /// Same flow as TransformVectorPaths, but rotating by an arbitrary angle. The offset carries
    /// the centre shift that RotateLayer measures after a proportional resize.
    /// </summary>
    internal static void RotateVectorPaths(PsdLayer layer, double angle, DoublePoint3 center, DoublePoint3 offset)
    {
        SmartObjectLayer smartObject = layer as SmartObjectLayer;
        if (smartObject == null)
        {
            return;
        }

        ImageRotator rotator = new ImageRotator(center.GetX(), center.GetY(), true);
        rotator.SetCorners(smartObject.GetMatrix());
        rotator.RotateByAngle((float)angle, false, Color.Empty);
        Quadrilateral corners = rotator.GetTransformedCorners();
        smartObject.SetMatrix(corners.Translate(offset));
        rotator.SetCorners(smartObject.GetPlacedMatrix());
        rotator.SetMirrored(false);
        rotator.RotateByAngle((float)angle, false, Color.Empty);
        corners = rotator.GetTransformedCorners();
        smartObject.SetPlacedMatrix(corners.Translate(offset));
        smartObject.RefreshRenderedImage();
    }

    /// <summary>
    /// Only re-renders smart object layers; other layer kinds are left as they are.
    /// </summary>
    internal static void FlushVectorPaths(PsdLayer layer, Rectangle offset)
    {
        SmartObjectLayer smartObject = layer as SmartObjectLayer;
        if (smartObject != null)
        {
            smartObject.RefreshRenderedImage();
        }
    }

    /// <summary>
    /// Copies the overlap of two one-byte-per-pixel row-major buffers row by row. With source
    /// (10,10,20,20) and destination (10,5,25,25), the source offset is 0 and the destination
    /// offset is 5*25 = 125. Each row copies 20 bytes, advancing 20 in the source and 25 in the
    /// destination. An intersection of zero height copies nothing.
    /// </summary>
    private static void ApplyRealUserMask(byte[] destination, Rectangle destinationRect, byte[] source, Rectangle sourceRect)
    {
        Rectangle intersection = Rectangle.Intersect(destinationRect, sourceRect);
        int sourceOffset = intersection.Left - sourceRect.Left + (intersection.Top - sourceRect.Top) * sourceRect.Width;
        int destinationOffset = intersection.Left - destinationRect.Left + (intersection.Top - destinationRect.Top) * destinationRect.Width;
        for (int row = 0; row < intersection.Height; row++)
        {
            Buffer.BlockCopy(source, sourceOffset + row * sourceRect.Width, destination, destinationOffset + row * destinationRect.Width,
                intersection.Width);
        }
    }

    /// <summary>
    /// Fills data with value. Whole 8096-byte chunks are block-copied from a prefilled chunk, then
    /// the remaining bytes are set one at a time. For 20000 bytes that is 2 chunks (16192 bytes)
    /// followed by 3808 single writes.
    /// </summary>
    private static void ApplyTransparentColor(byte[] data, byte value)
    {
        int chunkSize = 8096;
        int chunkCount = data.Length / chunkSize;
        int chunkedLength = chunkCount * chunkSize;

        if (chunkCount > 0)
        {
            byte[] chunk = new byte[chunkSize];
            for (var i = 0; i < chunkSize; i++)
            {
                chunk[i] = value;
            }

            for (var i = 0; i < chunkCount; i++)
            {
                Buffer.BlockCopy(chunk, 0, data, i * chunkSize, chunkSize);
            }
        }

        int rest = data.Length - chunkedLength;
        var index = chunkedLength;
        // rest + chunkedLength equals data.Length, so the loop covers exactly the tail.
        while (index < rest + chunkedLength)
        {
            data[index] = value;
            index++;
        }
    }

    /// <summary>
    /// The old width and height are captured before ApplyRotateFlip so RecenterBounds can restore
    /// the centre. Smart objects turn about the centre formed from the given location and the
    /// pre-rotation size. On the group path that location and size are the combined rectangle's,
    /// because ExpandCanvas has already resized the layer.
    /// </summary>
    private static void RotateFlipLayer(PsdLayer layer, RotateFlipType rotateFlipType, Point location, Point point)
    {
        if (rotateFlipType == RotateFlipType.Rotate180FlipXY || rotateFlipType == RotateFlipType.RotateNoneFlipNone)
        {
            return;
        }

        int width = layer.Width;
        int height = layer.Height;
        layer.GetRectangle();
        ApplyRotateFlip(layer, rotateFlipType, location, point);
        RecenterBounds(layer, width, height);
        DoublePoint3 center = new DoublePoint3(location.X + width / 2d, location.Y + height / 2d);
        TransformVectorPaths(layer, rotateFlipType, center, default(DoublePoint3));
    }

    /// <summary>
    /// Layers with empty bounds are skipped. Group layers keep their pixels, but their shapes,
    /// bounds and smart object data are still adjusted. Shapes and vector knots scale by new/old,
    /// while the smart object gets old/new. Resizing 200 to 100 gives 0.5 and 2, because
    /// ImageRotator.Resize takes divisor ratios like the public Resize.
    /// </summary>
    private static void ResizeLayer(PsdLayer layer, int newWidth, int newHeight, ResizeType resizeType, Rectangle clipArea)
    {
        if (layer.Bounds.IsEmpty)
        {
            return;
        }

        int oldWidth = layer.Width;
        int oldHeight = layer.Height;
        if (!(layer is PsdLayerGroup))
        {
            layer.ResizeCore(newWidth, newHeight, resizeType, false);
            layer.SetDisplayName(NullStubs.GetNullText());
        }

        DoublePoint3 center = DoublePoint3.GetEmpty();
        PsdHeader header;
        DoublePoint3 ratio;
        // With no clip area, the layer is scaled about its centre. The origin shape's box centre,
        // when present, replaces that centre for the later steps.
        if (clipArea.IsEmpty)
        {
            Rectangle sourceBounds = layer.GetRectangle();
            center = new DoublePoint3(sourceBounds.X + oldWidth / 2d, sourceBounds.Y + oldHeight / 2d);
            ratio = new DoublePoint3((double)newWidth / oldWidth, (double)newHeight / oldHeight);
            center = ScaleOriginShape(layer, center, ratio);
            header = layer.GetHeader();
            // Vector knots are stored as fractions of the document, so the centre is normalised
            // the same way. A centre of (300,200) in a 600x400 document becomes (0.5,0.5).
            DoublePoint3 relativeCenter = new DoublePoint3(center.GetX() / header.GetWidth(), center.GetY() / header.GetHeight());
            ScaleVectorPaths(layer, relativeCenter, ratio);
            RecenterBounds(layer, oldWidth, oldHeight);
        }
        else
        {
            // With a clip area, the clip rectangle is assigned as the layer rectangle and the
            // centre stays at its empty value for the smart object step.
            layer.SetRectangle(clipArea);
        }

        ResizeSmartObject(layer, new DoublePoint3((double)oldWidth / newWidth, (double)oldHeight / newHeight), center);
    }

    /// <summary>
    /// Throws on a null layer and returns null when there are no resources. Otherwise it returns
    /// the first VectorOriginDescriptor found, or null if there is none.
    /// </summary>
    private static VectorOriginDescriptor GetOriginDescriptor(PsdLayer layer)
    {
        if (layer == null)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312894776));
        }

        if (layer.GetResources() == null)
        {
            return null;
        }

        VectorOriginDescriptor descriptor = null;

        ResourceBase[] resources = layer.GetResources();
        for (int i = 0; i < resources.Length; i++)
        {
            if (resources[i] is VectorOriginDescriptor)
            {
                descriptor = (VectorOriginDescriptor)resources[i];
                break;
            }
        }

        return descriptor;
    }

    /// <summary>
    /// Only the first shape origin setting is examined. If its bounding box is present, the box
    /// centre becomes the scaling centre and the box edges are scaled about it. The corner pairs
    /// are then scaled about that same centre, and the centre is returned for the caller. A box
    /// from 100 to 300 with ratio 0.5 has centre 200 and becomes 150 to 250.
    /// </summary>
    private static DoublePoint3 ScaleOriginShape(PsdLayer layer, DoublePoint3 center, DoublePoint3 ratio)
    {
        QuadRect shapeBox;
        int pathsInd;
        double[] corners;
        ShapeParameters shape;
        VectorOriginDescriptor descriptor = GetOriginDescriptor(layer);
        if (descriptor != null)
        {
            if (descriptor.GetShapeOriginSettings().Length != 0)
            {
                shape = descriptor.GetShapeOriginSettings()[0];
                if (shape.IsOriginShapeBBoxPresent)
                {
                    shapeBox = shape.OriginShapeBox;
                    double sCenterX = shapeBox.Left + shapeBox.GetWidth() / 2d;
                    double sCenterY = shapeBox.Top + shapeBox.GetHeight() / 2d;
                    center = new DoublePoint3(sCenterX, sCenterY);

                    shapeBox.Left = TransformNumberToPointCenter(shapeBox.Left, center.GetX(), ratio.GetX());
                    shapeBox.Right = TransformNumberToPointCenter(shapeBox.Right, center.GetX(), ratio.GetX());
                    shapeBox.Top = TransformNumberToPointCenter(shapeBox.Top, center.GetY(), ratio.GetY());
                    shapeBox.Bottom = TransformNumberToPointCenter(shapeBox.Bottom, center.GetY(), ratio.GetY());
                }

                if (shape.IsOriginBoxCornersPresent)
                {
                    corners = shape.OriginBoxCorners;
                    // OriginBoxCorners holds interleaved x,y values, so even indices use the X
                    // ratio and odd indices the Y ratio; the array is updated in place.
                    for (pathsInd = 0; pathsInd < corners.Length; pathsInd += 2)
                    {
                        corners[pathsInd] = TransformNumberToPointCenter(corners[pathsInd], center.GetX(), ratio.GetX());
                        corners[pathsInd + 1] = TransformNumberToPointCenter(corners[pathsInd + 1], center.GetY(), ratio.GetY());
                    }
                }
            }
        }
        return center;
    }

    private static void ScaleVectorPaths(PsdLayer layer, DoublePoint3 center, DoublePoint3 ratio)
    {
        VectorPathDataBase pathData = GetVectorPathData(layer);
        if (pathData != null)
        {
            UpdateBezierKnotsCoord(pathData, center, ratio);
        }
    }

    /// <summary>
    /// Throws on a null layer and returns null when there are no resources. Otherwise it returns
    /// the first resource that is a VectorPathDataBase; later matches are ignored because pathData
    /// is set only while still null.
    /// </summary>
    private static VectorPathDataBase GetVectorPathData(PsdLayer layer)
    {
        if (layer == null)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312894776));
        }

        var resources = layer.GetResources();
        if (resources == null)
        {
            return null;
        }

        VectorPathDataBase pathData = null;
        foreach (ResourceBase resource in resources)
        {
            if (pathData == null)
            {
                pathData = resource as VectorPathDataBase;
            }
        }

        return pathData;
    }

    /// <summary>
    /// Records that are not Bezier knots are left unchanged. Each knot is scaled about the
    /// normalised centre and clamped to the 0..1 document range, and the record gets a new point
    /// array.
    /// </summary>
    private static void UpdateBezierKnotsCoord(VectorPathDataBase pathData, DoublePoint3 center, DoublePoint3 ratio)
    {
        foreach (VectorPathRecord record in pathData.Paths)
        {
            BezierKnotRecord knotRecord = record as BezierKnotRecord;
            if (knotRecord == null)
            {
                continue;
            }

            var pathPoints = new PointF[knotRecord.PathPoints.Length];
            for (int i = 0; i < knotRecord.PathPoints.Length; i++)
            {
                PointF knot = knotRecord.PathPoints[i];
                double anchorKnotX = TransformNumberToPointCenter(knot.X, center.GetX(), ratio.GetX());
                double anchorKnotY = TransformNumberToPointCenter(knot.Y, center.GetY(), ratio.GetY());

                // Clamping keeps knots inside the document. A knot at 0.8 scaled by 2 about 0.5
                // lands at 1.1 and is stored as 1.
                float x = (float)Math.Min(1d, Math.Max(0d, anchorKnotX));
                float y = (float)Math.Min(1d, Math.Max(0d, anchorKnotY));

                pathPoints[i] = new PointF(x, y);
            }
            knotRecord.PathPoints = pathPoints;
        }
    }

    /// <summary>
    /// Scales a coordinate about a centre: (p - c) * r + c. For example, p = 0.8, c = 0.5, r = 2
    /// gives 1.1.
    /// </summary>
    private static double TransformNumberToPointCenter(double pathX, double centerX, double ratioX)
    {
        return (pathX - centerX) * ratioX + centerX;
    }

    /// <summary>
    /// Applies the same divisor ratios to both smart object matrices about the given centre, then
    /// re-renders. This rotator is built without the mirroring argument the rotation helpers pass.
    /// </summary>
    private static void ResizeSmartObject(PsdLayer layer, DoublePoint3 ratio, DoublePoint3 center)
    {
        SmartObjectLayer smartObject = layer as SmartObjectLayer;
        if (smartObject == null)
        {
            return;
        }

        ImageRotator rotator = new ImageRotator(center.GetX(), center.GetY());
        rotator.SetCorners(smartObject.GetMatrix());
        rotator.Resize(ratio.GetX(), ratio.GetY(), ResizeType.None);
        smartObject.SetMatrix(rotator.GetTransformedCorners());
        rotator.SetCorners(smartObject.GetPlacedMatrix());
        rotator.Resize(ratio.GetX(), ratio.GetY(), ResizeType.None);
        smartObject.SetPlacedMatrix(rotator.GetTransformedCorners());
        smartObject.RefreshRenderedImage();
    }

    /// <summary>
    /// The rectangle and centre are captured before RotateCore changes the layer size, and
    /// RecenterBounds then restores that centre. Integer halving can still move it by half a pixel.
    /// For example, width 100 growing to 161 shifts by 30, putting the new centre 0.5 to the right.
    /// With resizeProportionally that residual becomes the smart object offset; otherwise the
    /// offset stays zero.
    /// </summary>
    private static void RotateLayer(PsdLayer layer, float angle, bool resizeProportionally, Color backgroundColor)
    {
        Rectangle bounds = layer.GetRectangle();
        DoublePoint3 offset;
        offset = default(DoublePoint3);
        DoublePoint3 center = new DoublePoint3(bounds.Left + bounds.Width / 2d, bounds.Top + bounds.Height / 2d);
        layer.RotateCore(angle, resizeProportionally, backgroundColor, false);
        layer.BackgroundColor = backgroundColor;
        RecenterBounds(layer, bounds.Width, bounds.Height);
        if (resizeProportionally)
        {
            offset = new DoublePoint3(layer.GetLeft() + layer.Width / 2d, layer.GetTop() + layer.Height / 2d) - center;
        }
        RotateVectorPaths(layer, angle, center, offset);
    }

    /// <summary>
    /// After CropCore trims the pixels, all four edges are moved by the crop origin. The area is
    /// then rewritten as a negative-origin rectangle for FlushVectorPaths.
    /// </summary>
    private static void CropLayer(PsdLayer layer, Rectangle area)
    {
        layer.CropCore(area, false);
        layer.SetLeft(layer.GetLeft() + area.X);
        layer.SetRight(layer.GetRight() + area.X);
        layer.SetTop(layer.GetTop() + area.Y);
        layer.SetBottom(layer.GetBottom() + area.Y);

        area = Rectangle.FromLeftTopRightBottom(-area.Location.X, -area.Location.Y, 0, 0);

        FlushVectorPaths(layer, area);
    }

    /// <summary>
    /// Union of all layer rectangles; an empty array throws at layers[0]. For example, (0,0,10,10)
    /// and (5,5,10,10) combine to (0,0,15,15).
    /// </summary>
    private static Rectangle CalculateCombineBounds(PsdLayer[] layers)
    {
        Rectangle bounds = layers[0].GetRectangle();
        for (int i = 1; i < layers.Length; i++)
        {
            bounds = Rectangle.Union(bounds, layers[i].GetRectangle());
        }
        return bounds;
    }

    /// <summary>
    /// Moves the rectangle by half the size change so the centre stays put. A 100x40 layer rotated
    /// to 40x100 gets shiftX = -30 and shiftY = 30, so it moves 30 right and 30 up.
    /// </summary>
    private static void RecenterBounds(PsdLayer layer, int oldWidth, int oldHeight)
    {
        int shiftX = (layer.Width - oldWidth) / 2;
        int shiftY = (layer.Height - oldHeight) / 2;
        Rectangle bounds = layer.GetRectangle();
        bounds.Left -= shiftX;
        bounds.Right -= shiftX;
        bounds.Top -= shiftY;
        bounds.Bottom -= shiftY;
        layer.SetRectangle(bounds);
    }

    /// <summary>
    /// When the reader cannot apply a result, the whole image bounds are returned. Otherwise the
    /// reported first and last rows and columns are inclusive, so left 3 and right 7 give width 5.
    /// </summary>
    private static Rectangle CropInternal(RasterImage image, Color color)
    {
        RasterRowReader reader = new RasterRowReader(image, color.ToArgb());
        TileProcessor.Process(image.Bounds, reader, null);
        int top = reader.CanApply() ? reader.GetCurrentRow() : 0;
        int left = reader.CanApply() ? reader.GetCurrentColumn() : 0;
        int bottom = reader.CanApply() ? reader.GetRasterRow() : image.Bounds.Bottom - 1;
        int right = reader.CanApply() ? reader.GetRasterColumn() : image.Bounds.Right - 1;
        return new Rectangle(left, top, right - left + 1, bottom - top + 1);
    }

    /// <summary>
    /// RLE-encodes one mask channel into a new channel record. Row counts take 2 bytes per row,
    /// doubled for version 2, so 100 rows need 200 bytes, or 400. RLE is kept only when strictly
    /// smaller than the raw data; a tie stores Raw. InfoData always holds the raw bytes, and the
    /// stream is disposed even if encoding throws.
    /// </summary>
    private static PsdChannelInfo CreateThumbnail(short bitDepth, short version, int imageWidth, int imageHeight, byte[] data, short channel)
    {
        StreamContainer container = new StreamContainer(new MemoryStream(), true);

        try
        {
            int rowBytes = PsdLayer.ComputeScanlineBytes(bitDepth, imageWidth);
            int byteWidth = RleEncoder.DoubleProduct(rowBytes, imageHeight);
            int countsLength = imageHeight * 2;
            if (version == 2)
            {
                byteWidth *= 2;
                countsLength *= 2;
            }

            PixelCacheStream.BlockSink countsSink, dataSink;

            PixelCacheStream.CreateBuffers(countsLength, byteWidth, out countsSink, out dataSink);

            var encoder = new RleEncoder(byteWidth, rowBytes, imageHeight, imageHeight, dataSink, countsSink, version == 2);

            encoder.Encode(data, 0, data.Length);

            countsSink.WriteContents(container);
            dataSink.WriteContents(container);

            PsdChannelInfo result = new PsdChannelInfo();

            result.SetChannelId(channel);
            result.SetInfoData(data);
            result.SetCompressionMethod(container.Length < data.Length ? CompressionMethod.RLE : CompressionMethod.Raw);
            result.SetData(result.GetCompressionMethod() == CompressionMethod.RLE ? container.ToBytes(0L, container.Length) : data);

            return result;
        }
        finally
        {
            container.Dispose();
        }
    }

    /// <summary>
    /// Other channels keep their order, followed by the new -2 and then the new -3 record. For
    /// example, [0,1,2,-2] with both new records becomes [0,1,2,new -2,new -3].
    /// </summary>
    private static PsdChannelInfo[] MergeThumbnails(PsdChannelInfo[] channels, Dictionary<int, PsdChannelInfo> thumbnails)
    {
        int count = channels.Length;
        var merged = new List<PsdChannelInfo>();

        for (int i = 0; i < count; i++)
        {
            PsdChannelInfo channel = channels[i];
            if (channel.GetChannelId() != -2 && channel.GetChannelId() != -3)
            {
                merged.Add(channel);
            }
        }
        if (thumbnails.ContainsKey(-2))
        {
            merged.Add(thumbnails[-2]);
        }
        if (thumbnails.ContainsKey(-3))
        {
            merged.Add(thumbnails[-3]);
        }
        return merged.ToArray();
    }

    /// <summary>
    /// Same encoding as CreateThumbnail, sized from the layer header. The result updates the first
    /// existing channel with the given id in place instead of creating a record. A missing id
    /// throws FormatException with the id appended.
    /// </summary>
    private static void UpdateThumbnailData(PsdLayer layer, int newWidth, int newHeight, byte[] bufferData, int channelId)
    {
        StreamContainer container = new StreamContainer(new MemoryStream(), true);
        try
        {
            int rowBytes = PsdLayer.ComputeScanlineBytes(layer.GetHeader().GetBitDepth(), newWidth);
            int byteWidth = RleEncoder.DoubleProduct(rowBytes, newHeight);
            int countsLength = newHeight * 2;
            if (layer.GetHeader().Version == 2)
            {
                byteWidth *= 2;
                countsLength *= 2;
            }

            PixelCacheStream.BlockSink countsSink, dataSink;

            PixelCacheStream.CreateBuffers(countsLength, byteWidth, out countsSink, out dataSink);

            var encoder = new RleEncoder(
                byteWidth,
                rowBytes,
                newHeight,
                newHeight,
                dataSink,
                countsSink,
                layer.GetHeader().Version == 2);

            encoder.Encode(bufferData, 0, bufferData.Length);

            countsSink.WriteContents(container);
            dataSink.WriteContents(container);

            foreach (PsdChannelInfo item in layer.GetChannels())
            {
                if (item.GetChannelId() == channelId)
                {
                    item.SetInfoData(bufferData);
                    item.SetCompressionMethod(container.Length < bufferData.Length ? CompressionMethod.RLE : CompressionMethod.Raw);
                    item.SetData(item.GetCompressionMethod() == CompressionMethod.RLE ? container.ToBytes(0L, container.Length) : bufferData);
                    return;
                }
            }
            throw new FormatException(StringDecoder.DecodeString(312894680) + channelId.ToString());
        }
        finally
        {
            container.Dispose();
        }
    }

    /// <summary>
    /// Masks with zero width or height are skipped. The size and position are divided by the ratios
    /// and rounded, with the size at least 1. A mask at (40,20) of 100x60 with ratio 2 becomes
    /// (20,10) of 50x30.
    /// </summary>
    private static void ResizeMaskData(PsdLayer layer, double ratioX, double ratioY)
    {
        ImageSegment segment = layer.GetLayerMaskData();
        if (segment != null)
        {
            if ((segment.GetWidth() > 0) && (segment.GetHeight() > 0))
            {
                LayerMaskInfo maskInfo = segment as LayerMaskInfo;

                int newWidth = (int)Math.Max(1d, Math.Round(segment.GetWidth() / ratioX));
                int newHeight = (int)Math.Max(1d, Math.Round(segment.GetHeight() / ratioY));
                Rectangle sourceRect = new Rectangle(0, 0, segment.GetWidth(), segment.GetHeight());
                Rectangle targetRect = new Rectangle(
                    (int)Math.Round(segment.GetLeft() / ratioX),
                    (int)Math.Round(segment.GetTop() / ratioY),
                    newWidth,
                    newHeight);

                PixelBuffer4 buffer = new PixelBuffer4(
                    segment.GetWidth(),
                    segment.GetHeight(),
                    newWidth,
                    newHeight);

                // A plain segment just resamples its image data into the -2 record.
                if (maskInfo == null)
                {
                    buffer.Resize(sourceRect, segment.GetImageData());
                    segment.SetImageData(buffer.GetPixels());
                    UpdateThumbnailData(layer, newWidth, newHeight, segment.GetImageData(), -2);
                }
                else
                {
                    // For a LayerMaskInfo, the user mask is resampled into the -3 record and its
                    // second edge set is rescaled. The vector mask is rasterized at the new size
                    // and laid over a copy of the user mask, and that combined result becomes the
                    // image data for the -2 record.
                    buffer.Resize(sourceRect, maskInfo.GetUserMaskData());
                    maskInfo.SetUserMaskData(buffer.GetPixels());
                    UpdateThumbnailData(layer, newWidth, newHeight, maskInfo.GetUserMaskData(), -3);
                    UpdateUserMaskData(maskInfo, ratioX, ratioY);

                    VectorPathRasterizer rasterizer = new VectorPathRasterizer((VectorPathDataBase)layer.GetResourceByType(typeof(VectorPathDataBase)), newWidth, newHeight);
                    byte[] vectorMask = rasterizer.RasterizeMask(true);
                    byte[] maskData = ArrayUtils2.CloneBytes(maskInfo.GetUserMaskData());

                    PartialArgbLoader3 loader = new PartialArgbLoader3(vectorMask, rasterizer.GetMaskBounds());

                    loader.ApplyAlphaMask(targetRect, maskData);

                    segment.SetImageData(maskData);
                    UpdateThumbnailData(layer, newWidth, newHeight, maskData, -2);
                }
                segment.SetBounds(targetRect);
            }
        }
    }

    /// <summary>
    /// Scales the second edge set and derives the width from the rounded span. Left 10 and right
    /// 110 with ratio 2 give left 5, width 50 and right 55.
    /// </summary>
    private static Rectangle UpdateUserMaskData(LayerMaskInfo maskInfo, double ratioX, double ratioY)
    {
        int left = (int)Math.Round(maskInfo.GetLeft2() / ratioX);
        int top = (int)Math.Round(maskInfo.GetTop2() / ratioY);

        Rectangle bounds = new Rectangle(left, top, (int)Math.Round((maskInfo.GetRight2() - maskInfo.GetLeft2()) / ratioX),
            (int)Math.Round((maskInfo.GetBottom2() - maskInfo.GetTop2()) / ratioY));

        maskInfo.SetLeft2(bounds.Left);
        maskInfo.SetRight2(bounds.Right);
        maskInfo.SetTop2(bounds.Top);
        maskInfo.SetBottom2(bounds.Bottom);
        return bounds;
    }

    /// <summary>
    /// Only text layers are affected. The transform is scaled about the rounded half-size of the
    /// layer, and the matrix is cloned so the stored one changes only through SetTransform.
    /// </summary>
    private static void ResizeTextTransform(PsdLayer layer, double ratioX, double ratioY)
    {
        TextLayer textLayer = layer as TextLayer;
        if (textLayer == null)
        {
            return;
        }

        RotateFlipTransform2 transform = new RotateFlipTransform2((int)Math.Round(layer.Width / 2d), (int)Math.Round(layer.Height / 2d));
        transform.SetMatrix((double[])textLayer.GetTransform().Clone());
        transform.Resize(ratioX, ratioY, ResizeType.None);
        textLayer.SetTransform(transform.GetMatrix());
    }

    /// <summary>
    /// Runs only when the layer has area. It registers the layer with the cache manager under a key
    /// combining both hash codes, then hands the layer's bounds and the processor to the manager.
    /// </summary>
    private static void CacheImage(PsdLayer layer, PixelProcessorBase processor)
    {
        if (layer.Bounds.HasArea)
        {
            RasterCacheManager cacheManager = RasterCacheManager.GetInstance();
            cacheManager.ProcessImage(layer, cacheManager.GetHashCode() ^ layer.GetHashCode());
            cacheManager.ProcessPartialArgb32(layer, layer.Bounds, processor);
        }
    }

    /// <summary>
    /// The projectors below map a source (x,y) to an index in the target buffer, whose width and
    /// height are the target dimensions. Flip X mirrors the column: with width 4, x = 0 goes to
    /// column 3.
    /// </summary>
    private static int FlipXIndex(int x, int y, int width, int height)
    {
        return (width - x - 1) + y * width;
    }

    /// <summary>
    /// Mirrors the row; used for Rotate180FlipX, which is the same as a vertical flip.
    /// </summary>
    private static int FlipYIndex(int x, int y, int width, int height)
    {
        return x + (height - y - 1) * width;
    }

    /// <summary>
    /// Mirrors both row and column.
    /// </summary>
    private static int Rotate180Index(int x, int y, int width, int height)
    {
        return (width - x - 1) + (height - y - 1) * width;
    }

    /// <summary>
    /// Column y and row height-x-1 turn the source counterclockwise. In a 2x3 target, source (0,0)
    /// lands at row 2, column 0: the bottom-left.
    /// </summary>
    private static int Rotate270Index(int x, int y, int width, int height)
    {
        return y + (height - x - 1) * width;
    }

    /// <summary>
    /// Anti-transpose: row and column both come from the source coordinates reversed.
    /// </summary>
    private static int Rotate270FlipXIndex(int x, int y, int width, int height)
    {
        return (width - y - 1) + (height - x - 1) * width;
    }

    /// <summary>
    /// Plain transpose: source column x becomes the target row.
    /// </summary>
    private static int Rotate90FlipXIndex(int x, int y, int width, int height)
    {
        return y + x * width;
    }

    /// <summary>
    /// Clockwise turn. In a 2x3 target, source (0,0) lands at column 1, row 0: the top-right.
    /// </summary>
    private static int Rotate90Index(int x, int y, int width, int height)
    {
        return (width - y - 1) + x * width;
    }

    /// <summary>
    /// Rotates whatever start rectangle the transform holds, then moves the result by the offset.
    /// </summary>
    private static Rectangle GetRotatedBounds(RotateFlipTransform transform, RotateFlipType rotateFlipType, Point offset)
    {
        transform.Rotate(rotateFlipType);
        Rectangle bounds = transform.GetFinalRectangle();
        return new Rectangle(bounds.Left + offset.X, bounds.Top + offset.Y, bounds.Width, bounds.Height);
    }

    /// <summary>
    /// The source pixels are handed to the processor first. The layer rectangle is then set to the
    /// rotated, offset one before writing, so the width and height passed on are the post-rotation
    /// dimensions.
    /// </summary>
    private static void SaveRotatedPixels(PsdLayer layer, PixelProcessorBase processor, RotateFlipTransform transform, RotateFlipType rotateFlipType, Point offset)
    {
        if (layer.GetRectangle().HasArea)
        {
            RasterCacheManager cacheManager = RasterCacheManager.GetInstance();
            cacheManager.ProcessImage(layer, cacheManager.GetHashCode() ^ layer.GetHashCode());
            cacheManager.ProcessPartialArgb32(layer, layer.Bounds, processor);
            transform.SetStartRectangle(layer.GetRectangle());
            transform.Rotate(rotateFlipType);
            Rectangle bounds = transform.GetFinalRectangle();
            layer.SetRectangle(new Rectangle(bounds.Left + offset.X, bounds.Top + offset.Y, bounds.Width, bounds.Height));
            WriteProcessedPixels(layer, layer.Width, layer.Height, processor);
        }
    }

    /// <summary>
    /// Passes the layer, target size and processor as an argument array to an invoker built from
    /// Resources.
    /// </summary>
    private static void WriteProcessedPixels(PsdLayer layer, int width, int height, PixelProcessorBase processor)
    {
        object[] arguments = new object[4];
        arguments[0] = layer;
        arguments[1] = width;
        arguments[2] = height;
        arguments[3] = processor;
        BridgeInvoker invoker = Resources.CreateInvoker();
        Stream stream = Resources.OpenResource();
        invoker.Invoke(stream, "AiDP(1,CUp", arguments);
    }

    /// <summary>
    /// Text transforms rotate about the integer half-size of the layer, whereas resizing uses
    /// rounded halves.
    /// </summary>
    private static void RotateTextTransform(PsdLayer layer, RotateFlipType rotateFlipType)
    {
        TextLayer textLayer = layer as TextLayer;
        if (textLayer == null)
        {
            return;
        }

        RotateFlipTransform2 transform = new RotateFlipTransform2(layer.Width / 2, layer.Height / 2);
        transform.SetMatrix((double[])textLayer.GetTransform().Clone());
        transform.Rotate(rotateFlipType);
        textLayer.SetTransform(transform.GetMatrix());
    }

    /// <summary>
    /// Called after the pixels have changed, so the transformer sees the layer's post-rotation
    /// width and height.
    /// </summary>
    private static void RotateVectorPathData(PsdLayer layer, RotateFlipType rotateFlipType)
    {
        VectorPathDataBase pathData = layer.GetResourceByType(typeof(VectorPathDataBase)) as VectorPathDataBase;
        if (pathData == null)
        {
            return;
        }

        VectorPathTransformer transformer = new VectorPathTransformer(pathData, layer.Width, layer.Height);
        transformer.Rotate(rotateFlipType);
    }

    /// <summary>
    /// Order matters: the processor captures the source pixels before anything changes. The masks
    /// then use the transform anchored at location, and the same transform object is restarted for
    /// the pixel rectangle.
    /// </summary>
    private static void TransformPixels(PsdLayer layer, PixelProcessorBase processor, RotateFlipType rotateFlipType, ValueProjector<int, int, int, int, int> transformPixel, Point location, Point point, bool swapSize)
    {
        CacheImage(layer, processor);
        RotateFlipTransform transform = new RotateFlipTransform(location.X, location.Y);
        TransformMaskData(layer, transform, rotateFlipType, transformPixel, point, swapSize);
        SaveRotatedPixels(layer, processor, transform, rotateFlipType, point);
    }

    /// <summary>
    /// Layers without mask bytes are skipped. A LayerMaskInfo first remaps its user mask into the
    /// -3 record and rotates the mask rectangle. The segment's own image data is then remapped into
    /// the -2 record and its bounds rotated, with both rectangles shifted by the same offset.
    /// </summary>
    private static void TransformMaskData(PsdLayer layer, RotateFlipTransform transform, RotateFlipType rotateFlipType, ValueProjector<int, int, int, int, int> transformPixel, Point point, bool swapSize)
    {
        ImageSegment segment = layer.GetLayerMaskData();
        if (segment == null || segment.GetImageData() == null || segment.GetImageData().Length == 0)
        {
            return;
        }

        LayerMaskInfo maskInfo = segment as LayerMaskInfo;
        int width, height, rotateWidth, rotateHeight;
        Rectangle bounds;
        if (maskInfo != null)
        {
            bounds = maskInfo.GetRectangle();
            GetWidthHeight(bounds.Size, swapSize, out width, out height, out rotateWidth, out rotateHeight);

            byte[] maskData = UpdateRasterImageImpl(transformPixel, width, height, rotateWidth, rotateHeight, maskInfo.GetUserMaskData());

            maskInfo.SetUserMaskData(maskData);
            transform.SetStartRectangle(maskInfo.GetRectangle());
            Rectangle maskBounds = GetRotatedBounds(transform, rotateFlipType, point);
            maskInfo.SetRectangle(maskBounds);
            UpdateThumbnailData(layer, rotateWidth, rotateHeight, maskData, -3);
        }

        bounds = segment.GetBounds();
        GetWidthHeight(bounds.Size, swapSize, out width, out height, out rotateWidth, out rotateHeight);

        byte[] imageData = UpdateRasterImageImpl(transformPixel, width, height, rotateWidth, rotateHeight, segment.GetImageData());

        segment.SetImageData(imageData);
        UpdateThumbnailData(layer, rotateWidth, rotateHeight, imageData, -2);
        transform.SetStartRectangle(segment.GetBounds());
        Rectangle segmentBounds = GetRotatedBounds(transform, rotateFlipType, point);
        segment.SetBounds(segmentBounds);
    }

    /// <summary>
    /// Quarter turns swap the target dimensions, so a 30x10 source gives a 10x30 target; other
    /// types keep them.
    /// </summary>
    private static void GetWidthHeight(Size size, bool swapSize, out int width, out int height, out int rotateWidth,
        out int rotateHeight)
    {
        width = size.Width;
        height = size.Height;
        if (swapSize)
        {
            rotateWidth = size.Height;
            rotateHeight = size.Width;
        }
        else
        {
            rotateWidth = size.Width;
            rotateHeight = size.Height;
        }
    }

    /// <summary>
    /// Walks the source row by row, one byte per pixel, writing each byte at its projected target
    /// index. The source must hold width*height bytes, and the result has the same length.
    /// </summary>
    private static byte[] UpdateRasterImageImpl(ValueProjector<int, int, int, int, int> transformPixel, int width, int height, int rotateWidth, int rotateHeight, byte[] source)
    {
        int offsetY = 0;
        int offsetX = 0;
        int sourceIndex = 0;
        byte[] result = new byte[source.Length];
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                int targetIndex = transformPixel(x + offsetX, y + offsetY, rotateWidth, rotateHeight);
                result[targetIndex] = source[sourceIndex++];
            }
        }
        return result;
    }

    /// <summary>
    /// The offset is computed from the rectangle's right and bottom edges. The group path in Rotate
    /// passes the combined width and height instead.
    /// </summary>
    private static Point ExactCoordinates(PsdLayer layer, RotateFlipType rotateFlipType)
    {
        ImageSegment segment = layer.GetLayerMaskData();
        LayerMaskInfo maskInfo = segment as LayerMaskInfo;
        Rectangle bounds;

        if (maskInfo != null)
        {
            bounds = maskInfo.GetRectangle();
        }
        else
        {
            bounds = segment == null ? layer.Bounds : segment.GetBounds();
        }
        Point point = RotationTransform2.GetRotatedOffset(bounds.Right, bounds.Bottom, rotateFlipType);
        return point;
    }

    /// <summary>
    /// Mask and text transform are rescaled only when both ratios are larger in magnitude than
    /// 1e-7, and only for _imgSource, even on the group path. Other grouped layers go through
    /// ResizeLayer alone.
    /// </summary>
    private void ResizeImpl(int newWidth, int newHeight, double ratioX, double ratioY, ResizeType resizeType)
    {
        if (Math.Abs(ratioX) > 0.0000001 && Math.Abs(ratioY) > 0.0000001)
        {
            ResizeMaskData(_imgSource, ratioX, ratioY);
            ResizeTextTransform(_imgSource, ratioX, ratioY);
        }

        if (_layerGroups != null && _layerGroups.GetGroupId(_imgSource) > 0)
        {
            short groupId = _layerGroups.GetGroupId(_imgSource);
            PsdLayer[] layers = _layerGroups.GetLayersInGroup(groupId);
            Rectangle combinedBounds = CalculateCombineBounds(layers);
            foreach (PsdLayer layer in layers)
            {
                if (!layer.Bounds.IsEmpty)
                {
                    ExpandCanvas(layer, combinedBounds);
                    ResizeLayer(layer, newWidth, newHeight, resizeType, _cropDocumentArea);
                    FitToContent(layer);
                }
            }
            return;
        }

        ResizeLayer(_imgSource, newWidth, newHeight, resizeType, _cropDocumentArea);
    }
}
#pragma warning restore CS1591, CS0660, CS0661, CS0693
