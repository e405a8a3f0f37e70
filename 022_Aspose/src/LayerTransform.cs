/*
 * Rotates, flips, resizes, rotates by an arbitrary angle and crops a PSD layer, and carries each
 * change over to the layer's raster and vector masks, text transform matrix, vector path points
 * and smart-object geometry. Each public entry point first asks GroupRegistry for the layer's
 * group: when the id is above zero, every non-empty layer in the group is redrawn onto the union
 * of the group's bounds, transformed in that shared frame, and then trimmed back to its visible
 * content. Otherwise only the target layer is transformed. Rotate/flip work runs in a fixed order:
 * pixels are loaded into a loader, mask bytes are remapped through an index function, the mask
 * channels are rewritten, and the pixels are saved under the transformed bounds. The Bounds field
 * is the only per-instance state resizing reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Core.VectorPaths;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.SmartObjects;
using PointD = Aspose.FileFormats.Psd.Projective.PointD;

/// <summary>
/// Runs every transform on one target layer, or on the whole group that holds it; each static
/// helper works on the layer it is given.
/// </summary>
internal class LayerTransform : IImageTransformer
{
    /// <summary>
    /// Channel id under which the layer's combined mask channel is stored. MergeDescriptors and
    /// WriteMaskChannel find the entry by this id.
    /// </summary>
    private const short UserMaskChannelId = -2;

    /// <summary>
    /// Channel id under which the raster user mask of a LayerMaskDataFull is stored, separate from
    /// the combined mask under -2.
    /// </summary>
    private const short RealUserMaskChannelId = -3;

    /// <summary>
    /// The layer that all instance operations act on. It is also the key used to look up its group
    /// in GroupRegistry.
    /// </summary>
    private readonly Layer targetLayer;

    /// <summary>
    /// May be null. When it is null, or the layer's group id is zero or less, only targetLayer is
    /// transformed.
    /// </summary>
    internal LayerGroupRegistry GroupRegistry;

    /// <summary>
    /// Starts empty and is passed to ResizeLayer as its target rectangle. If it is empty, a resized
    /// layer keeps its old center. If it is set, the layer is moved to exactly this rectangle.
    /// </summary>
    internal Rectangle Bounds;

    public LayerTransform(Layer layer, LayerGroupRegistry groupRegistry)
    {
        targetLayer = layer;
        Bounds = Rectangle.Empty;
        GroupRegistry = groupRegistry;
    }

    public Rectangle GetBounds()
    {
        return Bounds;
    }

    public void SetBounds(Rectangle bounds)
    {
        Bounds = bounds;
    }

    /// <summary>
    /// For a group, every layer is first reframed to the group union. The flip point then comes
    /// from the group's width and height, so all layers mirror around the same frame and keep their
    /// relative positions. ClearLayer trims each one back to its content afterwards.
    /// </summary>
    public void RotateFlip(RotateFlipType rotateFlipType)
    {
        if (GroupRegistry != null && GroupRegistry.GetGroupId(targetLayer) > 0)
        {
            var group = GroupRegistry.GetLayers(GroupRegistry.GetGroupId(targetLayer));
            Rectangle groupBounds = UnionBounds(group);
            foreach (var layer in group)
            {
                var layerBounds = layer.Bounds;
                if (layerBounds.IsEmpty)
                    continue;
                ReframeLayerPixels(layer, groupBounds);
                var delta = RotateFlipTransform.GetFlipPoint(groupBounds.Width, groupBounds.Height, rotateFlipType);
                ApplyRotateFlip(layer, rotateFlipType, groupBounds.Location, delta);
                ClearLayer(layer);
            }
            return;
        }
        // For a single layer, the shift comes from the right and bottom edges of the mask
        // rectangle, or of the layer bounds when there is no mask.
        Point shift = GetMaskFlipShift(targetLayer, rotateFlipType);
        ApplyRotateFlip(targetLayer, rotateFlipType, targetLayer.GetBounds().Location, shift);
    }

    /// <summary>
    /// The scale is old size divided by new size, so it acts as a divisor. Shrinking a
    /// 200-pixel-wide layer to 100 gives scaleX = 2.0.
    /// </summary>
    public virtual void ResizeToPixels(int newWidth, int newHeight, ResizeType resizeType)
    {
        var scaleX = (double)targetLayer.Width / (double)newWidth;
        var scaleY = (double)targetLayer.Height / (double)newHeight;
        Resize(newWidth, newHeight, scaleX, scaleY, resizeType);
    }

    /// <summary>
    /// The new size is the current size divided by the scale, rounded and kept at least 1. A width
    /// of 200 with scaleX 0.5 gives 400, and a width of 1 with scaleX 4 gives 1.
    /// </summary>
    public virtual void ResizeByScale(double scaleX, double scaleY, ResizeType resizeType)
    {
        var newWidth = Math.Max((int)Math.Round(targetLayer.Width / scaleX), 1);
        var newHeight = Math.Max((int)Math.Round(targetLayer.Height / scaleY), 1);
        Resize(newWidth, newHeight, scaleX, scaleY, resizeType);
    }

    /// <summary>
    /// Rotates by an arbitrary angle and fills the uncovered area with backgroundColor. It uses the
    /// same group handling as RotateFlip: reframe to the union, transform, then trim.
    /// </summary>
    public void FillBackground(float angle, bool resizeProportionally, Color backgroundColor)
    {
        if (GroupRegistry != null && GroupRegistry.GetGroupId(targetLayer) > 0)
        {
            var group = GroupRegistry.GetLayers(GroupRegistry.GetGroupId(targetLayer));
            Rectangle groupBounds = UnionBounds(group);
            foreach (var layer in group)
            {
                if (layer.Bounds.IsEmpty)
                    continue;
                ReframeLayerPixels(layer, groupBounds);
                RotateLayerByAngle(layer, angle, resizeProportionally, backgroundColor);
                ClearLayer(layer);
            }
            return;
        }

        RotateLayerByAngle(targetLayer, angle, resizeProportionally, backgroundColor);
    }

    /// <summary>
    /// Every group member is cropped with the same rect after it has been reframed to the group
    /// union, so rect is read in the shared group frame.
    /// </summary>
    public void CropTo(Rectangle rect)
    {
        if (GroupRegistry != null && GroupRegistry.GetGroupId(targetLayer) > 0)
        {
            var group = GroupRegistry.GetLayers(GroupRegistry.GetGroupId(targetLayer));
            Rectangle groupBounds = UnionBounds(group);
            foreach (var layer in group)
            {
                if (layer.Bounds.IsEmpty)
                    continue;
                ReframeLayerPixels(layer, groupBounds);
                CropLayer(layer, rect);
                ClearLayer(layer);
            }
            return;
        }

        CropLayer(targetLayer, rect);
    }

    /// <summary>
    /// The text matrix is mirrored first, even for groups. Pixels and masks are processed only for
    /// a non-group layer whose bounds have all edges, or for any layer with mask data. Each case
    /// pairs a loader with an index function. Rotating 180° equals flipping both axes, and 180°
    /// plus a horizontal flip equals a vertical flip. The 90° and 270° cases swap width and height
    /// for the loader and pass rotated=true so mask sizes swap as well.
    /// </summary>
    internal static void RotateLayer(Layer layer, RotateFlipType flip, Point location, Point delta)
    {
        MirrorText(layer, flip);

        if ((!(layer is LayerGroup) && layer.Bounds.AreAllEdgesPresent()) || layer.LayerMaskData != null)
        {
            Argb32PixelLoader loader = null;
            try
            {
                switch (flip)
                {
                    case RotateFlipType.Rotate180FlipNone:
                        loader = new IdentityLoader(layer.Width, layer.Height);
                        MirrorLayerPixels(layer, loader, flip, FlipXYIndex, location, delta, false);
                        break;

                    case RotateFlipType.Rotate180FlipX:
                        loader = new PixelBufferWriter2(layer.Width, layer.Height);
                        MirrorLayerPixels(layer, loader, flip, FlipYIndex, location, delta, false);
                        break;

                    case RotateFlipType.RotateNoneFlipX:
                        loader = new FlippedRowProcessor(layer.Width, layer.Height);
                        MirrorLayerPixels(layer, loader, flip, FlipXIndex, location, delta, false);
                        break;

                    case RotateFlipType.Rotate270FlipNone:
                        loader = new VerticalFlipProcessor(layer.Height, layer.Width);
                        MirrorLayerPixels(layer, loader, flip, Rotate270Index, location, delta, true);
                        break;

                    case RotateFlipType.Rotate270FlipX:
                        loader = new RotatedWriter(layer.Height, layer.Width);
                        MirrorLayerPixels(layer, loader, flip, Rotate270FlipXIndex, location, delta, true);
                        break;

                    case RotateFlipType.Rotate90FlipNone:
                        loader = new RotatedPixelWriter(layer.Height, layer.Width);
                        MirrorLayerPixels(layer, loader, flip, Rotate90Index, location, delta, true);
                        break;

                    case RotateFlipType.Rotate90FlipX:
                        loader = new IntRowWriter(layer.Height, layer.Width);
                        MirrorLayerPixels(layer, loader, flip, TransposeIndex, location, delta, true);
                        break;

                    case RotateFlipType.RotateNoneFlipNone:
                        // Identity: this returns before SetModified and before MirrorVectorPath.
                        // The finally block still runs, with loader still null.
                        return;
                    default:
                        // Any flip value not listed above is rejected with an ImageException.
                        throw new ImageException(StringTable.DecodeString(2109624420));
                }
                layer.SetModified(true);
            }
            finally
            {
                // The loader holds the pixels read in MirrorLayerPixels. It is disposed however
                // the switch ends, including after the throw above.
                loader?.Dispose();
            }
        }
        MirrorVectorPath(layer, flip);
    }

    /// <summary>
    /// Copies the layer's pixels into a buffer the size of the group union, at the layer's offset
    /// inside it. The layer at (30,20), 40×30, in a group at (10,10), 100×80, lands at offset
    /// (20,10) in an 8000-entry buffer. Entries the layer does not cover stay 0. The layer then
    /// takes the group bounds.
    /// </summary>
    internal static void ReframeLayerPixels(Layer layer, Rectangle groupBounds)
    {
        var pixels = layer.LoadArgb32Pixels(layer.Bounds);
        var newMaskImgArgb32Pixels = new int[groupBounds.Width * groupBounds.Height];
        var newOffset = new Point(layer.Left - groupBounds.X, layer.Top - groupBounds.Y);
        ImageBlender.CopyIntersectingPixels(newMaskImgArgb32Pixels, new Rectangle(new Point(), groupBounds.Size), pixels, new Rectangle(newOffset, layer.Size));
        layer.SetBounds(groupBounds);
        // When the buffer grows beyond the old pixel count, the layer's raw data is released
        // before the larger buffer is saved.
        if (pixels.Length < newMaskImgArgb32Pixels.Length)
        {
            layer.ReleaseRawData((IRasterImageArgb32PixelLoader)null);
        }
        layer.SaveArgb32Pixels(new Rectangle(new Point(), groupBounds.Size), newMaskImgArgb32Pixels);
    }

    /// <summary>
    /// Trims the layer to the area whose pixels differ from Color.Empty, as measured by
    /// GetContentBounds.
    /// </summary>
    internal static void ClearLayer(Layer layer)
    {
        FillLayer(layer, Color.Empty);
    }

    /// <summary>
    /// The content rectangle is first used to crop the loaded pixels. It is then offset by the
    /// layer's current position to become the new bounds, and the cropped pixels are saved starting
    /// at the origin.
    /// </summary>
    internal static void FillLayer(Layer layer, Color backgroundColor)
    {
        var pixels = layer.LoadArgb32Pixels(layer.Bounds);
        Rectangle pixelBounds = GetContentBounds(layer, backgroundColor);
        var newMaskImgArgb32Pixels = ImageBlender.CropPixels(pixels, layer.Bounds, pixelBounds);
        pixelBounds.X = pixelBounds.X + layer.GetBounds().X;
        pixelBounds.Y = pixelBounds.Y + layer.GetBounds().Y;
        layer.SetBounds(pixelBounds);
        layer.SaveArgb32Pixels(new Rectangle(new Point(), pixelBounds.Size), newMaskImgArgb32Pixels);
    }

    /// <summary>
    /// Rebuilds the mask entries of ChannelInformation from LayerMaskData. A non-empty plain mask
    /// gives a -2 channel. A full mask gives -3 from the user mask and -2 from the combined mask
    /// rebuilt by BuildMaskData. An empty mask rectangle with zero flags gives a raw, empty -2
    /// entry. In every other case the collection stays empty, so the merge only strips old mask
    /// entries. The early returns leave ChannelInformation untouched.
    /// </summary>
    internal static void UpdateChannelInfo(Layer layer)
    {
        LayerMaskData layerMaskData = layer.LayerMaskData;

        Dictionary<int, ChannelInformation> newChannelInformationCollection = new Dictionary<int, ChannelInformation>(2);
        bool layerMaskNotNull = layerMaskData != null;
        if (layerMaskNotNull)
        {
            if (!layerMaskData.MaskRectangle.IsEmpty)
            {
                LayerMaskDataFull layerMaskDataFull = layerMaskData as LayerMaskDataFull;
                if (layerMaskDataFull == null)
                {
                    if (layerMaskData.GetMaskData() == null)
                        return;

                    VectorPathDataResource vectorPathDataResource;
                    // When the mask is flagged as rendered from other data, the vector mask is
                    // rasterized again at container size. LayerMaskData is then read again because
                    // AddVectorMask is given the layer and the old reference is not reused.
                    if (LayerMaskHelper.HasFlags(layerMaskData.Flags, LayerMaskFlags.UserMaskFromRenderingOtherData))
                    {
                        vectorPathDataResource = (VectorPathDataResource)layer.GetResource(typeof(VectorPathDataResource));
                        LayerReader.AddVectorMask(layer, vectorPathDataResource, layer.GetContainer().Width(), layer.GetContainer().Height());
                        layerMaskData = layer.LayerMaskData;
                    }

                    // The container's Clone() value is passed in the compression position.
                    // CreateChannelInformation doubles its buffer sizes when that value is 2.
                    newChannelInformationCollection[UserMaskChannelId] = CreateChannelInformation(layer.GetContainer().Depth(),
                        layer.GetContainer().Clone(),
                        layerMaskData.GetWidth(),
                        layerMaskData.GetHeight(),
                        layerMaskData.GetMaskData(),
                        UserMaskChannelId);
                }
                else
                {
                    if (layerMaskDataFull.GetUserMaskData() == null)
                        return;
                    // BuildMaskData runs first, so the -2 channel below is built from the freshly
                    // combined mask data and its new width and height.
                    BuildMaskData(layer);
                    Rectangle oldMaskRectangle = layerMaskDataFull.UserMaskRectangle;
                    newChannelInformationCollection[RealUserMaskChannelId] = CreateChannelInformation(layer.GetContainer().Depth(),
                        layer.GetContainer().Clone(),
                        oldMaskRectangle.Width,
                        oldMaskRectangle.Height,
                        layerMaskDataFull.GetUserMaskData(),
                        RealUserMaskChannelId);
                    newChannelInformationCollection[UserMaskChannelId] = CreateChannelInformation(layer.GetContainer().Depth(),
                        layer.GetContainer().Clone(),
                        layerMaskData.GetWidth(),
                        layerMaskData.GetHeight(),
                        layerMaskData.GetMaskData(),
                        UserMaskChannelId);
                }
            }
            else if (layerMaskData.Flags == 0)
            {
                ChannelInformation channelInformation = new ChannelInformation(CompressionMethod.Raw,
                    layer.GetContainer().Depth(),
                    layer.GetContainer().Clone());
                channelInformation.ChannelID = UserMaskChannelId;
                newChannelInformationCollection[UserMaskChannelId] = channelInformation;
            }
        }
        layer.ChannelInformation = MergeDescriptors(layer.ChannelInformation, newChannelInformationCollection);
    }

    /// <summary>
    /// Combines the raster user mask with the vector mask rendered from the layer's path at
    /// container size. Returns null, and changes nothing, when there is no user mask data.
    /// Otherwise it stores the combined bytes as the mask data, updates MaskRectangle, and returns
    /// the same buffer.
    /// </summary>
    internal static ChunkedByteArray BuildMaskData(Layer layer)
    {
        LayerMaskDataFull layerMaskDataFull = (LayerMaskDataFull)layer.LayerMaskData;
        if (layerMaskDataFull.GetUserMaskData() == null)
            return null;
        ChunkedByteArray maskData;
        Rectangle roundedMaskBBox;
        int layerWidth = layer.GetContainer().Width();
        int layerHeight = layer.GetContainer().Height();
        var vectorPathDataResource = (VectorPathDataResource)layer.GetResource(typeof(VectorPathDataResource));
        PathRasterizer renderer = new PathRasterizer(vectorPathDataResource, layerWidth, layerHeight);
        Rectangle pathBBox = renderer.GetBounds();

        ChunkedByteArray realUserMaskData = renderer.RenderMask(true);
        bool maskEnabled = !LayerMaskHelper.HasFlags(layerMaskDataFull.RealFlags, LayerMaskFlags.Disabled);
        // While the mask is enabled, the result covers the union of the user-mask rectangle and
        // the path box. A user mask at (0,0,50,50) and a path box at (40,40,30,30) give a union of
        // (0,0,70,70), which is 4900 bytes. The user mask is copied into its place and the
        // rendered path is applied over it.
        if (maskEnabled)
        {
            Rectangle oldMaskRectangle = layerMaskDataFull.UserMaskRectangle;
            roundedMaskBBox = Rectangle.Union(layerMaskDataFull.UserMaskRectangle, pathBBox);
            maskData = new ChunkedByteArray((long)(roundedMaskBBox.Width * roundedMaskBBox.Height));
            // The buffer is pre-filled with a non-zero background, so the area outside the user
            // mask takes that value. A zero background skips the fill.
            if (layerMaskDataFull.BackgroundColor != 0)
                InitBuffer(maskData, layerMaskDataFull.BackgroundColor);

            CopyData(maskData, roundedMaskBBox, layerMaskDataFull.GetUserMaskData(), oldMaskRectangle);

            MaskLoader r = new MaskLoader(realUserMaskData, pathBBox);
            r.ApplyMask(roundedMaskBBox, maskData);

            layerMaskDataFull.MaskRectangle = roundedMaskBBox;
        }
        else
        {
            // When the mask is disabled, only the rendered path remains, positioned at its own
            // bounding box.
            maskData = realUserMaskData;
            layerMaskDataFull.MaskRectangle = pathBBox;
        }
        layerMaskDataFull.SetMaskData(maskData);
        return maskData;
    }

    /// <summary>
    /// Has no effect on layers that are not smart objects. The geometry and then the user-mask
    /// geometry are each loaded into the same QuadTransform around origin, rotated or flipped, and
    /// translated by delta. SetInverted(false) is applied before the second pass only.
    /// UpdateModifiedContent runs after both geometries are set.
    /// </summary>
    internal static void RotateSmartObject(Layer layer, RotateFlipType flip, PointD origin, PointD delta)
    {
        SmartObjectLayer smartObjectLayer = layer as SmartObjectLayer;
        if (smartObjectLayer != null)
        {
            QuadTransform tm = new QuadTransform(origin.GetX(), origin.GetY(), true);
            tm.Load(smartObjectLayer.GetGeometry());
            tm.ApplyRotateFlip(flip);
            smartObjectLayer.SetGeometry(tm.TransformedQuad().Translate(delta));
            tm.Load(smartObjectLayer.GetUserMaskGeometry());
            tm.SetInverted(false);
            tm.ApplyRotateFlip(flip);
            smartObjectLayer.SetUserMaskGeometry(tm.TransformedQuad().Translate(delta));
            smartObjectLayer.UpdateModifiedContent();
        }
    }

    /// <summary>
    /// Despite the name, this rotates both smart-object geometries by angle around origin and
    /// translates them by delta. It follows the same two-pass order as RotateSmartObject.
    /// </summary>
    internal static void ScaleSmartObject(Layer layer, double angle, PointD origin, PointD delta)
    {
        SmartObjectLayer smartObjectLayer = layer as SmartObjectLayer;
        if (smartObjectLayer != null)
        {
            QuadTransform tm = new QuadTransform(origin.GetX(), origin.GetY(), true);
            tm.Load(smartObjectLayer.GetGeometry());
            tm.RotateBy((float)angle, false, Color.Empty);
            smartObjectLayer.SetGeometry(tm.TransformedQuad().Translate(delta));
            tm.Load(smartObjectLayer.GetUserMaskGeometry());
            tm.SetInverted(false);
            tm.RotateBy((float)angle, false, Color.Empty);
            smartObjectLayer.SetUserMaskGeometry(tm.TransformedQuad().Translate(delta));
            smartObjectLayer.UpdateModifiedContent();
        }
    }

    /// <summary>
    /// Only refreshes smart-object content; other layer types are left unchanged.
    /// </summary>
    internal static void RefreshSmartObject(Layer layer, Rectangle rectangle)
    {
        SmartObjectLayer smartObjectLayer = layer as SmartObjectLayer;
        if (smartObjectLayer != null)
        {
            smartObjectLayer.UpdateModifiedContent();
        }
    }

    /// <summary>
    /// Reads the first shape-origin setting of the layer's first vogk resource. If a specific
    /// status record is present and the shape is invalidated, it returns the origin untouched. When
    /// an origin box exists, the pivot becomes that box's center in pixels, and its edges are
    /// mapped around that center. Corner coordinates are then scaled around the resulting pivot.
    /// The pivot is returned for use by ResizeLayer.
    /// </summary>
    internal static PointD TransformOrigin(Layer layer, PointD origin, PointD scale)
    {
        VogkResource vectorOriginSettingsResource = GetVectorOriginSettingsResource(layer);
        if (vectorOriginSettingsResource != null && vectorOriginSettingsResource.ShapeOriginSettings.Length > 0)
        {
            VectorShapeOriginSettings shapeOriginSettings = vectorOriginSettingsResource.ShapeOriginSettings[0];
            if (shapeOriginSettings.IsShapeStatusKeyRecordPresent(StringTable.DecodeString(2109623474)) && shapeOriginSettings.IsShapeInvalidated)
            {
                return origin;
            }
            if (shapeOriginSettings.IsOriginShapeBBoxPresent)
            {
                // Resolution comes from the container's resources when there is a container, and
                // 72 otherwise. It converts box units to pixels.
                double resolution = layer.GetContainer() != null ? layer.GetContainer().Resources().Invoke() : 72.0;
                VectorShapeBoundingBox originalShapeBox = shapeOriginSettings.OriginShapeBox;
                double xCenter = UnitConverter.ToPixels(originalShapeBox.Left + originalShapeBox.GetWidth() / 2.0, resolution, originalShapeBox.PointsUnitType);
                double yCenter = UnitConverter.ToPixels(originalShapeBox.Top + originalShapeBox.GetHeight() / 2.0, resolution, originalShapeBox.PointsUnitType);
                double left = UnitConverter.ToPixels(originalShapeBox.Left, resolution, originalShapeBox.PointsUnitType);
                double right = UnitConverter.ToPixels(originalShapeBox.Right, resolution, originalShapeBox.PointsUnitType);
                double top = UnitConverter.ToPixels(originalShapeBox.Top, resolution, originalShapeBox.PointsUnitType);
                double bottom = UnitConverter.ToPixels(originalShapeBox.Bottom, resolution, originalShapeBox.PointsUnitType);
                double newWidth = UnitConverter.ToPixels(scale.GetX(), resolution, originalShapeBox.PointsUnitType);
                double newHeight = UnitConverter.ToPixels(scale.GetY(), resolution, originalShapeBox.PointsUnitType);
                origin = new PointD(xCenter, yCenter);
                originalShapeBox.Left = MapCoordinate(left, origin.GetX(), newWidth);
                originalShapeBox.Right = MapCoordinate(right, origin.GetX(), newWidth);
                originalShapeBox.Top = MapCoordinate(top, origin.GetY(), newHeight);
                originalShapeBox.Bottom = MapCoordinate(bottom, origin.GetY(), newHeight);
            }

            if (shapeOriginSettings.IsOriginBoxCornersPresent)
            {
                double[] originBoxCorners = shapeOriginSettings.OriginBoxCorners;
                // The corners are stored as x,y pairs: even indices are x and are scaled
                // horizontally, odd indices are y and are scaled vertically.
                for (int i = 0; i < originBoxCorners.Length; i += 2)
                {
                    originBoxCorners[i] = MapCoordinate(originBoxCorners[i], origin.GetX(), scale.GetX());
                    originBoxCorners[i + 1] = MapCoordinate(originBoxCorners[i + 1], origin.GetY(), scale.GetY());
                }
            }
        }
        return origin;
    }

    /// <summary>
    /// Has no effect when the layer has no VectorPathDataResource.
    /// </summary>
    internal static void TransformVectorPaths(Layer layer, PointD origin, PointD scale)
    {
        VectorPathDataResource vectorPathDataResource = GetVectorPathDataResource(layer);
        if (vectorPathDataResource != null)
        {
            TransformPathPoints(vectorPathDataResource, origin, scale);
        }
    }

    /// <summary>
    /// Only Bezier knot records are changed. Each point is scaled around origin and then clamped to
    /// 0..1, because these points and the pivot from ResizeLayer are relative to the container
    /// size. With x 0.8, origin 0.5 and scale 2, the mapped value 1.1 is clamped to 1.0.
    /// </summary>
    internal static void TransformPathPoints(VectorPathDataResource vectorPathDataResource, PointD origin, PointD scale)
    {
        foreach (VectorPathRecord iter in vectorPathDataResource.Paths)
        {
            BezierKnotRecord record = iter as BezierKnotRecord;
            if (record != null)
            {
                PointF[] points = new PointF[record.PathPoints.Length];
                for (int i = 0; i < record.PathPoints.Length; i++)
                {
                    PointF iter2 = record.PathPoints[i];
                    double xValue = MapCoordinate(iter2.X, origin.GetX(), scale.GetX());
                    double yValue = MapCoordinate(iter2.Y, origin.GetY(), scale.GetY());
                    var tempPoint1 = (float)Math.Min(1.0, Math.Max(0.0, xValue));
                    var tempPoint2 = (float)Math.Min(1.0, Math.Max(0.0, yValue));
                    points[i] = new PointF(tempPoint1, tempPoint2);
                }
                record.PathPoints = points;
            }
        }
    }

    /// <summary>
    /// Scales the distance from origin. With value 30, origin 10 and scale 0.5, the result is
    /// (30−10)·0.5+10 = 20.
    /// </summary>
    internal static double MapCoordinate(double value, double origin, double scale)
    {
        return (value - origin) * scale + origin;
    }

    /// <summary>
    /// Scales the smart-object geometry and its user-mask geometry around pivot, with no
    /// translation, then refreshes the content. Non-smart layers are skipped.
    /// </summary>
    internal static void TransformSmartObjectPoints(Layer layer, PointD scale, PointD pivot)
    {
        SmartObjectLayer smartObjectLayer = layer as SmartObjectLayer;
        if (smartObjectLayer != null)
        {
            QuadTransform transform = new QuadTransform(pivot.GetX(), pivot.GetY());
            transform.Load(smartObjectLayer.GetGeometry());
            transform.ScaleBy(scale.GetX(), scale.GetY(), ResizeType.None);
            smartObjectLayer.SetGeometry(transform.TransformedQuad());
            transform.Load(smartObjectLayer.GetUserMaskGeometry());
            transform.ScaleBy(scale.GetX(), scale.GetY(), ResizeType.None);
            smartObjectLayer.SetUserMaskGeometry(transform.TransformedQuad());
            smartObjectLayer.UpdateModifiedContent();
        }
    }

    /// <summary>
    /// Needs at least one layer, because index 0 is read unconditionally. Layers with empty bounds
    /// are included in the union too.
    /// </summary>
    internal static Rectangle UnionBounds(Layer[] layers)
    {
        Rectangle result = layers[0].GetBounds();
        for (int i = 1; i < layers.Length; i++)
        {
            result = Rectangle.Union(result, layers[i].GetBounds());
        }
        return result;
    }

    /// <summary>
    /// Shifts the bounds by half the size difference, without changing their size, so a layer that
    /// grew or shrank keeps the center of the desiredWidth×desiredHeight box. A layer now 120 wide
    /// with desired 100 gives xOffset 10, so it moves 10 to the left. Integer division drops odd
    /// halves.
    /// </summary>
    internal static void CenterLayer(Layer layer, int desiredWidth, int desiredHeight)
    {
        int xOffset = (layer.Width - desiredWidth) / 2;
        int yOffset = (layer.Height - desiredHeight) / 2;
        Rectangle rectangle = layer.GetBounds();
        rectangle.Left -= xOffset;
        rectangle.Right -= xOffset;
        rectangle.Top -= yOffset;
        rectangle.Bottom -= yOffset;
        layer.SetBounds(rectangle);
    }

    /// <summary>
    /// Wraps the pixels in a temporary raster image so GetContentBounds can scan them. The image is
    /// disposed as the using block exits.
    /// </summary>
    internal static Rectangle MeasurePixelBounds(PixelsData pixelsData, int backgroundColor)
    {
        using (TemporaryRasterImage temp = new TemporaryRasterImage(pixelsData.Bounds))
        {
            temp.SaveArgb32Pixels(pixelsData.Bounds, pixelsData.Pixels);
            return GetContentBounds(temp, Color.FromArgb(backgroundColor));
        }
    }

    /// <summary>
    /// Acts only when the mask has positive width and height. The new size is the old size divided
    /// by the scale, rounded and kept at least 1. The origin is divided the same way: a 100×50 mask
    /// at left 20 with scaleX 2 becomes 50×25 at left 10.
    /// </summary>
    internal static void ResizeMask(Layer layer, double scaleX, double scaleY)
    {
        LayerMaskData layerMaskData = layer.LayerMaskData;
        if (layerMaskData != null && layerMaskData.GetWidth() > 0 && layerMaskData.GetHeight() > 0)
        {
            LayerMaskDataFull layerMaskDataFull = layerMaskData as LayerMaskDataFull;
            var newWidth = (int)Math.Max(1.0, Math.Round(layerMaskData.GetWidth() / scaleX));
            var newHeight = (int)Math.Max(1.0, Math.Round(layerMaskData.GetHeight() / scaleY));
            Rectangle oldRectangle = new Rectangle(0, 0, layerMaskData.GetWidth(), layerMaskData.GetHeight());
            Rectangle newRectangle = new Rectangle((int)Math.Round(layerMaskData.Left / scaleX), (int)Math.Round(layerMaskData.Top / scaleY), newWidth, newHeight);

            ResampledChannel resampledChannel = new ResampledChannel(layerMaskData.GetWidth(), layerMaskData.GetHeight(), newWidth, newHeight, layer.GetContainer().Depth());

            // For a plain mask, the mask bytes are resampled and written to the -2 channel.
            if (layerMaskDataFull == null)
            {
                resampledChannel.ResampleTo(oldRectangle, layerMaskData.GetMaskData());
                layerMaskData.SetMaskData(resampledChannel.GetPixelBuffer());
                WriteMaskChannel(layer, newWidth, newHeight, layerMaskData.GetMaskData(), UserMaskChannelId);
            }
            else
            {
                // For a full mask, the raster user mask is resampled into -3 and the enclosing
                // rectangle is scaled. The path is rendered at the new size and applied over a
                // duplicate of the resampled user mask. That duplicate becomes the combined -2
                // data.
                resampledChannel.ResampleTo(oldRectangle, layerMaskDataFull.GetUserMaskData());
                layerMaskDataFull.SetUserMaskData(resampledChannel.GetPixelBuffer());
                WriteMaskChannel(layer, newWidth, newHeight, layerMaskDataFull.GetUserMaskData(), RealUserMaskChannelId);
                ScaleEnclosingRectangle(layerMaskDataFull, scaleX, scaleY);
                VectorPathDataResource vpdr = (VectorPathDataResource)layer.GetResource(typeof(VectorPathDataResource));
                PathRasterizer vmr = new PathRasterizer(vpdr, newWidth, newHeight);
                ChunkedByteArray realUserMaskData = vmr.RenderMask(true);

                ChunkedByteArray newUserMaskData = ChunkedByteArray.Duplicate(layerMaskDataFull.GetUserMaskData());
                MaskLoader r = new MaskLoader(realUserMaskData, vmr.GetBounds());
                r.ApplyMask(newRectangle, newUserMaskData);

                layerMaskData.SetMaskData(newUserMaskData);
                WriteMaskChannel(layer, newWidth, newHeight, newUserMaskData, UserMaskChannelId);
            }

            layerMaskData.MaskRectangle = newRectangle;
        }
    }

    /// <summary>
    /// Copies the overlapping part of two row-major byte rectangles, one row at a time. For a
    /// destination of (0,0,70,70) and a source of (0,0,50,50), it copies 50 rows of 50 bytes,
    /// stepping 50 through the source and 70 through the destination. An empty overlap copies no
    /// rows.
    /// </summary>
    private static void CopyData(ChunkedByteArray destination, Rectangle destinationRectangle, ChunkedByteArray source, Rectangle sourceRectangle)
    {
        Rectangle overlap = Rectangle.Intersect(destinationRectangle, sourceRectangle);
        int sourceOffset = overlap.Left - sourceRectangle.Left + ((overlap.Top - sourceRectangle.Top) * sourceRectangle.Width);
        int destinationOffset = overlap.Left - destinationRectangle.Left + ((overlap.Top - destinationRectangle.Top) * destinationRectangle.Width);

        for (int i = 0; i < overlap.Height; i++)
        {
            ChunkedByteArray.Copy(source, (long)(sourceOffset + (i * sourceRectangle.Width)), destination, (long)(destinationOffset + (i * destinationRectangle.Width)), (long)overlap.Width);
        }
    }

    /// <summary>
    /// Fills a buffer with one byte value. Whole 8096-byte blocks are copied from a pre-filled
    /// block, then the tail is set byte by byte. For a length of 20000, that is 2 blocks (16192
    /// bytes) followed by 3808 single writes. EnsureIntRange guards the cast of the block count to
    /// int.
    /// </summary>
    private static void InitBuffer(ChunkedByteArray buffer, byte color)
    {
        int buffLength = 8096;
        long n = buffer.GetLength() / buffLength;
        ChunkedByteArray.EnsureIntRange(n);
        int remaining = (int)n * buffLength;
        if (n > 0)
        {
            ChunkedByteArray tmp = new ChunkedByteArray((long)buffLength);
            for (int i = 0; i < buffLength; i++)
            {
                tmp[i] = color;
            }
            for (int i = 0; i < n; i++)
            {
                ChunkedByteArray.Copy(tmp, 0, buffer, i * buffLength, buffLength);
            }
        }

        long temp = buffer.GetLength() - remaining;
        for (int i = remaining; i < temp + remaining; i++)
        {
            buffer[i] = color;
        }
    }

    /// <summary>
    /// Width and height are captured before RotateLayer, which swaps them for 90° and 270°.
    /// CenterLayer then moves the layer back onto its old center. For example, 100×40 at (0,0)
    /// becomes 40×100 and is shifted by −30 on x and +30 on y, to (30,−30), so the center stays at
    /// (50,20). The smart-object pivot is that old center, measured from location.
    /// </summary>
    private static void ApplyRotateFlip(Layer layer, RotateFlipType rotateFlipType, Point location, Point delta)
    {
        if (rotateFlipType == RotateFlipType.Rotate180FlipXY || rotateFlipType == RotateFlipType.RotateNoneFlipNone)
        {
            return;
        }

        var layerWidth = layer.Width;
        var layerHeight = layer.Height;

        RotateLayer(layer, rotateFlipType, location, delta);

        CenterLayer(layer, layerWidth, layerHeight);

        var pivot = new PointD(location.X + layerWidth / 2.0, location.Y + layerHeight / 2.0);

        RotateSmartObject(layer, rotateFlipType, pivot, default(PointD));
    }

    /// <summary>
    /// Skips layers with empty bounds, and layers that already have the rectangle's size. Group
    /// layers are not resized as pixels but still get their pivot, vector path and smart-object
    /// updates. With an empty rectangle, the pivot starts at the old center, may be replaced by
    /// TransformOrigin, and is divided by the container size so it is relative, as path points are.
    /// </summary>
    private static void ResizeLayer(Layer layer, int desiredWidth, int desiredHeight, ResizeType resizeType, Rectangle rectangle)
    {
        if (layer.Bounds.IsEmpty) return;

        var width = layer.Width;
        var height = layer.Height;
        if (width == rectangle.Width && height == rectangle.Height) return;
        if (!(layer is LayerGroup)) layer.Resize(desiredWidth, desiredHeight, resizeType);
        PointD pivot = PointD.GetEmpty();
        if (rectangle.IsEmpty)
        {
            var bounds = layer.GetBounds();
            pivot = new PointD(bounds.X + width / 2.0, bounds.Y + height / 2.0);
            var newSize = new PointD((double)desiredWidth / width, (double)desiredHeight / height);
            pivot = TransformOrigin(layer, pivot, newSize);
            PsdHeader2 header = layer.GetContainer();
            var relativePivot = new PointD(pivot.GetX() / header.Width(), pivot.GetY() / header.Height());
            TransformVectorPaths(layer, relativePivot, newSize);
            CenterLayer(layer, width, height);
        }
        else
        {
            // When a target rectangle is set, the pivot stays empty and the layer is simply placed
            // there.
            layer.SetBounds(rectangle);
        }
        // The smart-object scale is old/desired, the inverse of the newSize ratio used for the
        // vector paths.
        TransformSmartObjectPoints(layer, new PointD((double)width / desiredWidth, (double)height / desiredHeight), pivot);
    }

    /// <summary>
    /// Throws for a null layer. Returns the first VogkResource in the layer's resources, or null
    /// when there are no resources or none match.
    /// </summary>
    private static VogkResource GetVectorOriginSettingsResource(Layer layer)
    {
        if (layer == null)
        {
            throw new PsdImageArgumentException(StringTable.DecodeString(2109647707));
        }
        if (layer.Resources == null)
        {
            return null;
        }
        VogkResource vogkResource = null;
        LayerResource[] resources = layer.Resources;
        for (int i = 0; i < resources.Length; i++)
        {
            if (resources[i] is VogkResource)
            {
                vogkResource = (VogkResource)resources[i];
                break;
            }
        }
        return vogkResource;
    }

    /// <summary>
    /// Returns the first VectorPathDataResource found. As in the vogk lookup, a null Resources
    /// array gives null.
    /// </summary>
    private static VectorPathDataResource GetVectorPathDataResource(Layer layer)
    {
        // A null layer throws here, before the null-resources check.
        if (layer == null)
        {
            throw new PsdImageArgumentException(StringTable.DecodeString(2109647707));
        }
        if (layer.Resources == null)
        {
            return null;
        }
        VectorPathDataResource result = null;
        LayerResource[] resources = layer.Resources;
        foreach (LayerResource iter in resources)
        {
            if (result == null)
            {
                result = iter as VectorPathDataResource;
            }
        }
        return result;
    }

    /// <summary>
    /// Bounds and center are captured before the rotation, which can change the layer's size. After
    /// rotating and recentering, the smart-object geometry is rotated about the old center. Only
    /// when resizeProportionally is set is it also translated by the difference between the new and
    /// old centers.
    /// </summary>
    private static void RotateLayerByAngle(Layer layer, float angle, bool resizeProportionally, Color backgroundColor)
    {
        Rectangle bounds = layer.GetBounds();
        PointD delta = default(PointD);
        PointD center = new PointD(bounds.Left + bounds.Width / 2.0, bounds.Top + bounds.Height / 2.0);
        layer.Rotate(angle, resizeProportionally, backgroundColor);
        layer.BackgroundColor = backgroundColor;
        CenterLayer(layer, bounds.Width, bounds.Height);
        if (resizeProportionally)
        {
            var newCenter = new PointD(layer.Left + layer.Width / 2.0, layer.Top + layer.Height / 2.0);
            delta = newCenter - center;
        }
        ScaleSmartObject(layer, (double)angle, center, delta);
    }

    /// <summary>
    /// After the crop, all four edges are offset by rect.X and rect.Y. Only RefreshSmartObject
    /// follows, which refreshes smart-object content.
    /// </summary>
    private static void CropLayer(Layer layer, Rectangle rect)
    {
        layer.Crop(rect);
        layer.Left = layer.Left + rect.X;
        layer.Right = layer.Right + rect.X;
        layer.Top = layer.Top + rect.Y;
        layer.Bottom = layer.Bottom + rect.Y;
        Point location = rect.Location;
        rect = Rectangle.FromLeftTopRightBottom(-location.X, -rect.Location.Y, 0, 0);
        RefreshSmartObject(layer, rect);
    }

    /// <summary>
    /// Runs a DualChannelProcessor over the whole image against the given color, then reads four
    /// edge values, each gated by one Advance call. Any edge without a value falls back to the
    /// matching image edge (0, 0, Bottom−1, Right−1). The edges are inclusive, so left 5 and right
    /// 14 give a width of 10.
    /// </summary>
    private static Rectangle GetContentBounds(RasterImage rasterImage, Color color)
    {
        DualChannelProcessor processor = new DualChannelProcessor(rasterImage, color.ToArgb());
        PixelPipeline.Process(rasterImage.Bounds, (IRegionSetter)processor, (IProgressReporter)null);

        int top = processor.Advance() ? processor.GetPrimaryX() : 0;
        int left = processor.Advance() ? processor.GetPrimaryY() : 0;
        int bottom = processor.Advance() ? processor.GetSecondaryX() : rasterImage.Bounds.Bottom - 1;
        int right = processor.Advance() ? processor.GetSecondaryY() : rasterImage.Bounds.Right - 1;

        return new Rectangle(left, top, right - left + 1, bottom - top + 1);
    }

    /// <summary>
    /// Packs the channel data through a CacheTile into data and count blocks, and reads both into a
    /// memory stream. It picks RLE with the packed bytes when the stream is shorter than the raw
    /// data. Otherwise it uses Raw with the original buffer. For example, 1000 raw bytes that pack
    /// to 300 give RLE with 300 bytes.
    /// </summary>
    private static ChannelInformation CreateChannelInformation(short depth, short compression, int width, int height,
        ChunkedByteArray channelData, short channelID)
    {
        var ms = new StreamContainer(new MemoryStream(), true);

        try
        {
            /* generate packed channels data */
            int rowLength = BitDepthHelpers.ScaleByDepth(depth, width);
            int len = CacheTile.ComputeSize(rowLength, height);
            // Reserves two count bytes per row. Both this and the data size double when the
            // compression argument is 2.
            int pixLen = height * 2;

            if (compression == 2)
            {
                len *= 2;
                pixLen *= 2;
            }

            CachedRasterImage.CacheBlock data;
            CachedRasterImage.CacheBlock count;
            CachedRasterImage.AllocateCacheBlocks(pixLen, len, out data, out count);
            CacheTile p = new CacheTile(len, rowLength, height, height, count, data, compression == 2);

            p.Write(channelData, 0L, channelData.GetLength());

            data.ReadFrom(ms);
            count.ReadFrom(ms);

            CompressionMethod method = ms.Length < channelData.GetLength() ?
                CompressionMethod.RLE : CompressionMethod.Raw;

            var d = new ChannelInformation(method, depth, compression);
            d.ChannelID = channelID;

            ChunkedByteArray rleData = method == CompressionMethod.RLE ? new ChunkedByteArray(ms.ToBytes(0L, ms.Length)) : channelData;

            d.SetChannelData(rleData, width, height);
            return d;
        }
        finally
        {
            // The memory stream is disposed whether packing succeeds or throws.
            ms.Dispose();
        }
    }

    /// <summary>
    /// Keeps every non-mask channel in its original order, drops any old -2 and -3 entries, then
    /// appends the new -2 and then the new -3 when they exist.
    /// </summary>
    private static ChannelInformation[] MergeDescriptors(ChannelInformation[] oldDescriptor,
        Dictionary<int, ChannelInformation> newChannelInformationCollection)
    {
        int len = oldDescriptor.Length;
        List<ChannelInformation> channelParameters = new List<ChannelInformation>();

        for (int i = 0; i < len; i++)
        {
            var temp = oldDescriptor[i];
            if (temp.ChannelID != UserMaskChannelId && temp.ChannelID != RealUserMaskChannelId)
                channelParameters.Add(temp);
        }

        if (newChannelInformationCollection.ContainsKey(UserMaskChannelId))
            channelParameters.Add(newChannelInformationCollection[UserMaskChannelId]);
        if (newChannelInformationCollection.ContainsKey(RealUserMaskChannelId))
            channelParameters.Add(newChannelInformationCollection[RealUserMaskChannelId]);

        return channelParameters.ToArray();
    }

    /// <summary>
    /// Packs the mask the same way as CreateChannelInformation, then updates the first existing
    /// channel whose id matches. It chooses RLE only when the packed stream is non-empty, the
    /// container depth is 8 or less, and the stream is shorter than the mask. Otherwise it stores
    /// the raw mask buffer itself. A FormatException that includes the channel id is thrown when no
    /// channel matches.
    /// </summary>
    private static void WriteMaskChannel(Layer layer, int newWidth, int newHeight, ChunkedByteArray mirroredMask, int channelId)
    {
        StreamContainer streamContainer = new StreamContainer(new MemoryStream(), true);
        try
        {
            /* generate packed channels data */
            int rowLength = BitDepthHelpers.ScaleByDepth(layer.GetContainer().Depth(), newWidth);
            int rows = CacheTile.ComputeSize(rowLength, newHeight);
            int maxLenght = newHeight * 2;

            if (layer.GetContainer().Clone() == 2)
            {
                rows *= 2;
                maxLenght *= 2;
            }

            CachedRasterImage.CacheBlock data;
            CachedRasterImage.CacheBlock count;
            CachedRasterImage.AllocateCacheBlocks(maxLenght, rows, out data, out count);

            CacheTile p = new CacheTile(rows, rowLength, newHeight, newHeight, count, data,
                layer.GetContainer().Clone() == 2);

            p.Write(mirroredMask, 0L, mirroredMask.GetLength());

            data.ReadFrom(streamContainer);
            count.ReadFrom(streamContainer);

            foreach (ChannelInformation channelInformation in layer.ChannelInformation)
            {
                if (channelInformation.ChannelID != channelId)
                {
                    continue;
                }
                channelInformation.CompressionMethod = CompressionMethod.Raw;
                bool useRLECompression = streamContainer.Length > 0 && !(layer.GetContainer().Depth() > 8);
                if (useRLECompression && streamContainer.Length < mirroredMask.GetLength())
                {
                    channelInformation.CompressionMethod = CompressionMethod.RLE;
                    channelInformation.SetChannelData(new ChunkedByteArray(streamContainer.ToBytes(0L, streamContainer.Length)), newWidth, newHeight);
                }
                else
                {
                    channelInformation.SetChannelData(mirroredMask, newWidth, newHeight);
                }

                return;
            }
            throw new FormatException(string.Concat(StringTable.DecodeString(2109647739), channelId));
        }
        finally
        {
            streamContainer.Dispose();
        }
    }

    /// <summary>
    /// Divides the enclosing left and top and the enclosing width and height by the scale, rounding
    /// each separately. Left 10 and right 50 at scale 2 become left 5, width 20, right 25.
    /// </summary>
    private static Rectangle ScaleEnclosingRectangle(LayerMaskDataFull layerMaskDataFull, double scaleX, double scaleY)
    {
        var rect = new Rectangle((int)Math.Round(layerMaskDataFull.EnclosingLeft / scaleX), (int)Math.Round(layerMaskDataFull.EnclosingTop / scaleY),
                                 (int)Math.Round((layerMaskDataFull.EnclosingRight - layerMaskDataFull.EnclosingLeft) / scaleX),
                                 (int)Math.Round((layerMaskDataFull.EnclosingBottom - layerMaskDataFull.EnclosingTop) / scaleY));
        layerMaskDataFull.EnclosingLeft = rect.Left;
        layerMaskDataFull.EnclosingRight = rect.Right;
        layerMaskDataFull.EnclosingTop = rect.Top;
        layerMaskDataFull.EnclosingBottom = rect.Bottom;
        return rect;
    }

    /// <summary>
    /// Only text layers are changed. A copy of the matrix is scaled around the rounded half-size of
    /// the layer and then assigned back.
    /// </summary>
    private static void ScaleTextLayer(Layer layer, double scaleX, double scaleY)
    {
        TextLayer textLayer = layer as TextLayer;
        if (textLayer == null)
            return;

        ImageTransformMatrix tm = new ImageTransformMatrix((int)Math.Round(layer.Width / 2.0), (int)Math.Round(layer.Height / 2.0));
        tm.SetMatrix((double[])textLayer.TransformMatrix.Clone());

        tm.ResizeByScale(scaleX, scaleY, ResizeType.None);
        textLayer.TransformMatrix = tm.GetTransformed();
    }

    /// <summary>
    /// Streams the layer's pixels into the loader, but only when the bounds have all four edges.
    /// </summary>
    private static void LoadPixels(Layer layer, Argb32PixelLoader target)
    {
        if (layer.Bounds.AreAllEdgesPresent())
        {
            RasterDispatcher dispatcher = RasterDispatcher.GetInstance();
            dispatcher.DispatchRasterInt(layer, dispatcher.GetHashCode() ^ layer.GetHashCode());
            dispatcher.DispatchRasterRegion(layer, layer.Bounds, (IPartialArgb32PixelLoader)target);
        }
    }

    /// <summary>
    /// Each index function maps a source (x,y) to a row-major index in the destination buffer, and
    /// receives the destination width and height. FlipXIndex with width 4 maps (0,1) to 3+1·4 = 7.
    /// </summary>
    private static int FlipXIndex(int x, int y, int width, int height)
    {
        int xi = width - x - 1;
        int yi = y;
        return xi + yi * width;
    }

    private static int FlipYIndex(int x, int y, int width, int height)
    {
        int xi = x;
        int yi = height - y - 1;
        return xi + yi * width;
    }

    private static int FlipXYIndex(int x, int y, int width, int height)
    {
        int xi = width - x - 1;
        int yi = height - y - 1;
        return xi + yi * width;
    }

    /// <summary>
    /// For the destination width w and height h, this maps (x,y) to column y and row h−x−1. The
    /// source top-left pixel therefore lands in the bottom-left corner.
    /// </summary>
    private static int Rotate270Index(int x, int y, int width, int height)
    {
        int xi = y;
        int yi = height - x - 1;
        return xi + yi * width;
    }

    /// <summary>
    /// Maps (x,y) to (w−y−1, h−x−1), which mirrors across the anti-diagonal.
    /// </summary>
    private static int Rotate270FlipXIndex(int x, int y, int width, int height)
    {
        int xi = width - y - 1;
        int yi = height - x - 1;
        return xi + yi * width;
    }

    /// <summary>
    /// Swaps x and y, so column x of the source becomes row x of the destination.
    /// </summary>
    private static int TransposeIndex(int x, int y, int width, int height)
    {
        int xi = y;
        int yi = x;
        return xi + yi * width;
    }

    /// <summary>
    /// Maps (x,y) to (w−y−1, x). For a 3×2 source, whose destination is 2 wide, source (0,0) goes
    /// to index 1, the top-right corner.
    /// </summary>
    private static int Rotate90Index(int x, int y, int width, int height)
    {
        int xi = width - y - 1;
        int yi = x;
        return xi + yi * width;
    }

    /// <summary>
    /// Applies the flip to the source bounds already set on rectangleTransform, then offsets the
    /// result by positionShift.
    /// </summary>
    private static Rectangle GetShiftedBounds(RectangleTransform rectangleTransform, RotateFlipType rotateFlipType, Point positionShift)
    {
        rectangleTransform.RotateFlip(rotateFlipType);
        var bounds = rectangleTransform.ResultBounds();
        var postTransformBounds = new Rectangle(bounds.Left + positionShift.X, bounds.Top + positionShift.Y, bounds.Width, bounds.Height);
        return postTransformBounds;
    }

    /// <summary>
    /// Acts only when the bounds have all edges. It fills the loader, computes the transformed
    /// bounds from the current bounds, offsets them by p, and sets them before saving, so the
    /// pixels are written at the new size. The text matrix position is synced last.
    /// </summary>
    private static void ApplyMirroredPixels(Layer layer, Argb32PixelLoader target, RectangleTransform rectangleTransform, RotateFlipType rotateFlipType, Point p)
    {
        if (layer.GetBounds().AreAllEdgesPresent())
        {
            RasterDispatcher dispatcher = RasterDispatcher.GetInstance();
            dispatcher.DispatchRasterInt(layer, dispatcher.GetHashCode() ^ layer.GetHashCode());
            dispatcher.DispatchRasterRegion(layer, layer.Bounds, (IPartialArgb32PixelLoader)target);

            rectangleTransform.SetSourceBounds(layer.GetBounds());

            rectangleTransform.RotateFlip(rotateFlipType);
            var bounds = rectangleTransform.ResultBounds();

            layer.SetBounds(new Rectangle(bounds.Left + p.X, bounds.Top + p.Y, bounds.Width, bounds.Height));
            SaveLoadedPixels(layer, layer.Width, layer.Height, target);
            UpdateTextLayer(layer);
        }
    }

    /// <summary>
    /// Writes the layer's new left and top into entries 4 and 5 of the text transform matrix.
    /// </summary>
    private static void UpdateTextLayer(Layer layer)
    {
        if (!(layer is TextLayer))
        {
            return;
        }
        TextLayer textLayer = layer as TextLayer;
        Rectangle bounds = textLayer.GetBounds();
        textLayer.TransformMatrix[4] = bounds.Left;
        textLayer.TransformMatrix[5] = bounds.Top;
    }

    /// <summary>
    /// Packs the layer, the target width and height, and the loader into an object array, in that
    /// order, and passes it with the host's resource stream to Execute.
    /// </summary>
    private static void SaveLoadedPixels(Layer layer, int width, int height, Argb32PixelLoader target)
    {
        object[] o = new object[]
        {
            layer, width, height, target
        };
        EmbeddedResourceHost.GetHostInstance().Execute(EmbeddedResourceHost.GetResourceStream(), "OA](X;c6I\"", o);
    }

    /// <summary>
    /// Only text layers are changed. A copy of the matrix is rotated or flipped around the
    /// truncated half-size and then assigned back.
    /// </summary>
    private static void MirrorText(Layer layer, RotateFlipType rotateFlipType)
    {
        TextLayer textlayer = layer as TextLayer;
        if (textlayer == null)
            return;

        ImageTransformMatrix tm = new ImageTransformMatrix(layer.Width / 2, layer.Height / 2);
        tm.SetMatrix((double[])textlayer.TransformMatrix.Clone());
        tm.RotateFlip(rotateFlipType);
        textlayer.TransformMatrix = tm.GetTransformed();
    }

    /// <summary>
    /// Runs after the pixel transform, so Width and Height already reflect any 90° or 270° swap.
    /// Acts only when a vector path resource exists.
    /// </summary>
    private static void MirrorVectorPath(Layer layer, RotateFlipType rotateFlipType)
    {
        VectorPathDataResource vectorPathDataResource = layer.GetResource(typeof(VectorPathDataResource)) as VectorPathDataResource;
        if (vectorPathDataResource != null)
        {
            VectorPathTransform vmr = new VectorPathTransform(vectorPathDataResource, layer.Width, layer.Height);
            vmr.RotateFlip(rotateFlipType);
        }
    }

    /// <summary>
    /// Pixels are loaded before the bounds change. The masks are remapped next, and each mask sets
    /// its own source bounds on the shared rectangleTransform. ApplyMirroredPixels then resets
    /// those bounds to the layer's before transforming them.
    /// </summary>
    private static void MirrorLayerPixels(Layer layer, Argb32PixelLoader loader, RotateFlipType rotateFlipType, QuadFunc<int, int, int, int, int> indexCalculator, Point position, Point delta, bool rotated)
    {
        LoadPixels(layer, loader);

        RectangleTransform rectangleTransform = new RectangleTransform(position.X, position.Y);
        MirrorLayerMask(layer, rectangleTransform, rotateFlipType, indexCalculator, delta, rotated);

        ApplyMirroredPixels(layer, loader, rectangleTransform, rotateFlipType, delta);
    }

    /// <summary>
    /// Returns when there are no mask bytes. A full mask first remaps its raster user mask into -3
    /// and transforms UserMaskRectangle. Every mask then remaps the combined mask data into -2 and
    /// transforms MaskRectangle. Both rectangles are shifted by delta.
    /// </summary>
    private static void MirrorLayerMask(Layer layer, RectangleTransform rectangleTransform, RotateFlipType rotateFlipType, QuadFunc<int, int, int, int, int> indexCalculator,
        Point delta, bool rotated)
    {
        LayerMaskData layerMask = layer.LayerMaskData;
        if (layerMask == null || layerMask.GetMaskData() == null || layerMask.GetMaskData().GetLength() == 0)
        {
            return;
        }

        LayerMaskDataFull layerMaskFull = layerMask as LayerMaskDataFull;
        if (layerMaskFull != null)
        {
            Size size = layerMaskFull.UserMaskRectangle.Size;

            int width;
            int height;
            int newWidth;
            int newHeight;
            ResolveLayerMaskRotation(size, rotated, out width, out height, out newWidth, out newHeight);

            ChunkedByteArray newUserMaskData = UpdateUserMask(indexCalculator, width, height, newWidth, newHeight, layerMaskFull.GetUserMaskData());

            layerMaskFull.SetUserMaskData(newUserMaskData);

            rectangleTransform.SetSourceBounds(layerMaskFull.UserMaskRectangle);
            var newUserMaskBounds = GetShiftedBounds(rectangleTransform, rotateFlipType, delta);
            layerMaskFull.UserMaskRectangle = newUserMaskBounds;
            WriteMaskChannel(layer, newWidth, newHeight, newUserMaskData, RealUserMaskChannelId);
        }

        int maskWidth;
        int maskHeight;
        int newMaskWidth;
        int newMaskHeight;
        ResolveLayerMaskRotation(layerMask.MaskRectangle.Size, rotated, out maskWidth, out maskHeight, out newMaskWidth, out newMaskHeight);
        var newMaskData = UpdateUserMask(indexCalculator, maskWidth, maskHeight, newMaskWidth, newMaskHeight, layerMask.GetMaskData());
        layerMask.SetMaskData(newMaskData);

        WriteMaskChannel(layer, newMaskWidth, newMaskHeight, newMaskData, UserMaskChannelId);

        rectangleTransform.SetSourceBounds(layerMask.MaskRectangle);
        var newMaskBounds = GetShiftedBounds(rectangleTransform, rotateFlipType, delta);
        layerMask.MaskRectangle = newMaskBounds;
    }

    /// <summary>
    /// For rotations, the output size swaps: a 30×20 mask becomes 20×30. Flips keep the size.
    /// </summary>
    private static void ResolveLayerMaskRotation(Size origin, bool rotated, out int width, out int height, out int newWidth, out int newHeight)
    {
        width = origin.Width;
        height = origin.Height;

        if (rotated)
        {
            newHeight = origin.Width;
            newWidth = origin.Height;
        }
        else
        {
            newHeight = origin.Height;
            newWidth = origin.Width;
        }
    }

    /// <summary>
    /// Walks the source mask in row-major order and writes each byte to the index the calculator
    /// gives for the destination size. The output has the same length as the input.
    /// </summary>
    private static ChunkedByteArray UpdateUserMask(QuadFunc<int, int, int, int, int> indexCalculator, int width, int height, int newWidth, int newHeight, ChunkedByteArray mask)
    {
        int offset_y = 0;
        int offset_x = 0;
        int i = 0;
        ChunkedByteArray newUserMaskData = new ChunkedByteArray(mask.GetLength());
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                int actionIndex = indexCalculator(x + offset_x, y + offset_y, newWidth, newHeight);

                newUserMaskData[actionIndex] = mask[i++];
            }
        }

        return newUserMaskData;
    }

    /// <summary>
    /// A full mask's user rectangle takes priority, then the mask rectangle, then the layer bounds.
    /// The right and bottom edges are passed, not width and height as in the group case.
    /// </summary>
    private static Point GetMaskFlipShift(Layer layer, RotateFlipType rotateFlipType)
    {
        var layerMask = layer.LayerMaskData;
        var layerMaskFull = layerMask as LayerMaskDataFull;
        var bounds = layerMaskFull != null ? layerMaskFull.UserMaskRectangle : (layerMask != null ? layerMask.MaskRectangle : layer.Bounds);
        return RotateFlipTransform.GetFlipPoint(bounds.Right, bounds.Bottom, rotateFlipType);
    }

    /// <summary>
    /// Mask and text scaling happen only when both scales differ from zero by more than 1e-7. They
    /// apply to the target layer alone, before any group handling. Bounds is passed down as the
    /// target rectangle for every layer.
    /// </summary>
    private void Resize(int newWidth, int newHeight, double scaleX, double scaleY, ResizeType resizeType)
    {
        if (Math.Abs(scaleX) > 0.0000001 && Math.Abs(scaleY) > 0.0000001)
        {
            ResizeMask(targetLayer, scaleX, scaleY);
            ScaleTextLayer(targetLayer, scaleX, scaleY);
        }
        if (GroupRegistry != null && GroupRegistry.GetGroupId(targetLayer) > 0)
        {
            short groupId = GroupRegistry.GetGroupId(targetLayer);
            var group = GroupRegistry.GetLayers(groupId);
            Rectangle groupBounds = UnionBounds(group);
            foreach (var layer in group)
            {
                if (layer.Bounds.IsEmpty)
                    continue;
                ReframeLayerPixels(layer, groupBounds);
                ResizeLayer(layer, newWidth, newHeight, resizeType, Bounds);
                ClearLayer(layer);
            }
            return;
        }

        ResizeLayer(targetLayer, newWidth, newHeight, resizeType, Bounds);
    }
}
