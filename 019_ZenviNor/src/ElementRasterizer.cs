/*
 * Rasterizes part of a document tree by rendering it up to a chosen element and capturing what has
 * been drawn beneath that element. The class is a render visitor: RasterizeElement and
 * CreateRasterizedCopy set targetGroup or targetTexture, call RenderWith on the tree's root, and
 * the overrides below cut drawing off once that target is reached by setting stopped.
 * RasterizeElement turns a translucent color or texture fill into a bitmap texture that already
 * contains the backdrop, and hands it to the group's __na2028729eeacc9e341b77e27.
 * CreateRasterizedCopy builds a JPEG BitmapTexture from the region under a bitmap, sized to its
 * own pixel size. The stopped, targetGroup and pending fields are shared by these passes, so they
 * must not overlap on one instance.
 */
using System;
using System.IO;

internal sealed class ElementRasterizer : BitmapRenderVisitor
{
    /// <summary>
    /// Bitmap at which CreateRasterizedCopy ends its render pass; SetParent compares against it by
    /// reference.
    /// </summary>
    private BitmapTexture targetTexture;

    /// <summary>
    /// Group at which a fill rasterization pass stops; set before RenderWith and cleared right
    /// after.
    /// </summary>
    private ShapeGroup targetGroup;

    /// <summary>
    /// Once true, every override returns without calling its base, so nothing after the target is
    /// drawn; the fill passes reset it after RenderWith.
    /// </summary>
    private bool stopped;

    /// <summary>
    /// Set on each group entry that is let through and cleared by Remove2, so that one Remove2
    /// still reaches the base after drawing has stopped.
    /// </summary>
    internal bool pending;

    /// <summary>
    /// Each override below follows the same gate: once stopped is set, the visit is dropped instead
    /// of being passed to the base renderer.
    /// </summary>
    public override void VisitIxs(LayerReference element)
    {
        if (stopped)
        {
            return;
        }
        base.VisitIxs(element);
    }

    public override void Remove4(VisitableNode2 element)
    {
        if (stopped)
        {
            return;
        }
        base.Remove4(element);
    }

    public override void Add4(VisitableNode2 element)
    {
        if (stopped)
        {
            return;
        }
        base.Add4(element);
    }

    public override void VisitAbll(AxisLabelBlock element)
    {
        if (stopped)
        {
            return;
        }
        base.VisitAbll(element);
    }

    public override void VisitTbs(ScaledItem2 element)
    {
        if (stopped)
        {
            return;
        }
        base.VisitTbs(element);
    }

    public override void VisitBuf(TextBlock element)
    {
        if (stopped)
        {
            return;
        }
        base.VisitBuf(element);
    }

    public override void __ndef89a04178b3c0a136d8a93(TextShape element)
    {
        if (stopped)
        {
            return;
        }
        base.__ndef89a04178b3c0a136d8a93(element);
    }

    public override void VisitBab(ModedLabel element)
    {
        if (stopped)
        {
            return;
        }
        base.VisitBab(element);
    }

    public override void Remove5(ToleranceValue element)
    {
        if (stopped)
        {
            return;
        }
        base.Remove5(element);
    }

    public override void Add5(ToleranceValue element)
    {
        if (stopped)
        {
            return;
        }
        base.Add5(element);
    }

    public override void Remove2(ShapeGroup element)
    {
        // After stopping, a Remove2 call still reaches the base while pending is true; this lets
        // the base finish the Add2 that was let through, then pending goes false and later calls
        // are dropped.
        if (stopped && !pending)
        {
            return;
        }
        pending = false;
        base.Remove2(element);
    }

    public override void Remove3(PathGeometry3 element)
    {
        if (stopped)
        {
            return;
        }
        base.Remove3(element);
    }

    public override void Add3(PathGeometry3 element)
    {
        if (stopped)
        {
            return;
        }
        base.Add3(element);
    }

    public override void Add2(ShapeGroup element)
    {
        if (stopped)
        {
            return;
        }
        // The stop is set before base.Add2, yet the base call still runs, so the target group's
        // own Add2 is passed on while the visits that come after it are dropped.
        if ((object)element == (object)targetGroup)
        {
            stopped = true;
        }
        // Set even for the target group, which is how Remove2 knows to let one matching call
        // through.
        pending = true;
        base.Add2(element);
    }

    public override void SetTarget(PointSequence3 element)
    {
        if (stopped)
        {
            return;
        }
        base.SetTarget(element);
    }

    public override void SetSource(BezierSegment element)
    {
        if (stopped)
        {
            return;
        }
        base.SetSource(element);
    }

    public override void SetParent(BitmapTexture element)
    {
        if (stopped)
        {
            return;
        }
        base.SetParent(element);
        // Unlike Add2, the stop is set after the base call, so the target bitmap itself is drawn
        // into the backdrop before the rest is cut off.
        if ((object)element == (object)targetTexture)
        {
            stopped = true;
        }
    }

    public void RasterizeElement(ShapeGroup group)
    {
        // A null group, a missing paint, an opaque paint, or a paint kind other than Color or
        // Texture leaves the group untouched.
        if (group == null)
        {
            return;
        }
        if (group.GetPaint() == null)
        {
            return;
        }
        if (!IsTranslucent(group.GetPaint()))
        {
            return;
        }
        if (group.GetPaint().GetKind() == BrushType3.Color)
        {
            RasterizeColorFill(group);
        }
        else if (group.GetPaint().GetKind() == BrushType3.Texture)
        {
            RasterizeTextureFill(group);
        }
    }

    private static bool IsTranslucent(Brush3 brush)
    {
        // A solid fill counts as translucent unless its bwqu() value is exactly 255; any other
        // brush kind that is not Texture counts as opaque.
        if (brush.GetKind() == BrushType3.Color)
        {
            if (((SolidFill)brush).GetShape().bwqu() == 255)
            {
                return false;
            }
            return true;
        }
        else
        {
            if (brush.GetKind() != BrushType3.Texture)
            {
                return false;
            }
        }
        // For textures the pixel data is decoded; if the bitmap handle is not valid the texture
        // counts as opaque, otherwise the result of LockPixels(...).butn() decides.
        using (ImageBuffer buffer = new ImageBuffer(((TextureData)brush).GetPixelData()))
        {
            if (!Canvas2.IsNativeValid(buffer.GetBitmap().GetHandle()))
            {
                return false;
            }
            return buffer.LockPixels(false, false).butn();
        }
    }

    private void RasterizeTextureFill(ShapeGroup group)
    {
        TextureData texture = (TextureData)group.GetPaint();
        // The same validity and butn() checks as in IsTranslucent are repeated here on the texture
        // itself before any state is touched.
        using (ImageBuffer source = new ImageBuffer(texture))
        {
            if (!Canvas2.IsNativeValid(source.GetBitmap().GetHandle()))
            {
                return;
            }
            if (!source.LockPixels(false, false).butn())
            {
                return;
            }
            targetGroup = group;
            NodeBase5 node = group;
            // Walks the parent chain to the top node, which is cast to ToleranceValue to size the
            // backdrop image and to start the render pass.
            while (node.GetParent() != null)
            {
                node = node.GetParent();
            }
            ToleranceValue root = node as ToleranceValue;
            using (RasterImage3 image = new RasterImage3(root.GetRoundedScale(), root.GetRoundedOffset()))
            {
                using (RenderBridge bridge = RenderBridge.FromHandle(image))
                {
                    RenderContext2 context = new RenderContext2(image, bridge);
                    // Renders the whole tree until the target group is reached, leaving in image
                    // only what lies beneath it; stopped and targetGroup are reset at once so
                    // later passes start clean.
                    RenderWith(root, context);
                    stopped = false;
                    targetGroup = null;
                    bridge.Commit();
                    bridge.SetColor(UnitKind.Point);
                    bridge.SetWidth(1f);
                    Transform2 textureTransform = texture.GetTransform();
                    // Both the group transform and the texture transform are inverted, so the path
                    // and the backdrop are mapped back into the texture's own space.
                    AffineMatrix8 groupMatrix = TransformHexConverter.ToMatrix(group.GetCurrent());
                    AffineMatrix8 textureMatrix = TransformHexConverter.ToMatrix(textureTransform);
                    groupMatrix.Invert();
                    textureMatrix.Invert();
                    // The path is scaled by 0.75 here, and its bounds are multiplied by 4/3 below,
                    // which undoes that factor for sizing: a point at x = 30 becomes 22.5 in the
                    // path and 30 again in minX/maxX.
                    float scale = 0.75f;
                    PathRecorder2 recorder = new PathRecorder2();
                    group.Visit(recorder);
                    PathBuilder5 path = recorder.GetRecorder();
                    path.ApplyTransform(textureMatrix);
                    path.ApplyTransform(new AffineMatrix8(scale, 0f, 0f, scale, 0f, 0f));
                    RasterLayer layer = (RasterLayer)BrushConverter2.CreateBrush(group.GetPaint());
                    layer.AddCommands(textureMatrix);
                    layer.Scale(scale, scale);
                    float minX = 0f;
                    float minY = 0f;
                    float maxX = 0f;
                    float maxY = 0f;
                    // An empty path leaves all four bounds at zero, which gives a zero-sized
                    // target bitmap.
                    if (path.GetPointCount() > 0)
                    {
                        minX = path.GetPoints()[0].GetX();
                        minY = path.GetPoints()[0].GetY();
                        maxX = minX;
                        maxY = minY;
                    }
                    for (int i = 0; i < path.GetPointCount(); i++)
                    {
                        Offset2D point = path.GetPoints()[i];
                        if (minX > point.GetX())
                        {
                            minX = point.GetX();
                        }
                        if (minY > point.GetY())
                        {
                            minY = point.GetY();
                        }
                        if (maxX < point.GetX())
                        {
                            maxX = point.GetX();
                        }
                        if (maxY < point.GetY())
                        {
                            maxY = point.GetY();
                        }
                    }
                    minX = minX * 4f / 3f;
                    maxX = maxX * 4f / 3f;
                    minY = minY * 4f / 3f;
                    maxY = maxY * 4f / 3f;
                    // The combined scale of the inverted texture and group matrices, times 0.75,
                    // sets how much the bitmap is enlarged so that it is never downsampled: with
                    // both diagonal entries at 1, 0.75 gives scaleX = 1 / 0.75 ≈ 1.333.
                    float scaleX = Math.Abs(textureMatrix.ToArray()[0] * groupMatrix.ToArray()[0] * 0.75f);
                    float scaleY = Math.Abs(textureMatrix.ToArray()[3] * groupMatrix.ToArray()[3] * 0.75f);
                    // A zero factor, or a factor of 1 or more, leaves that axis at 1, so the
                    // bitmap is only ever enlarged.
                    if (scaleX != 0f)
                    {
                        if (scaleX < 1f)
                        {
                            scaleX = 1f / scaleX;
                        }
                        else
                        {
                            scaleX = 1f;
                        }
                    }
                    else
                    {
                        scaleX = 1f;
                    }
                    if (scaleY != 0f)
                    {
                        if (scaleY < 1f)
                        {
                            scaleY = 1f / scaleY;
                        }
                        else
                        {
                            scaleY = 1f;
                        }
                    }
                    else
                    {
                        scaleY = 1f;
                    }
                    // Width and height are truncated toward zero; for bounds from 0 to 150 and
                    // scaleX ≈ 1.333 the width is 200 pixels.
                    int width = (int)((maxX - minX) * scaleX);
                    int height = (int)((maxY - minY) * scaleY * 1f);
                    using (ImageBuffer target = new ImageBuffer(width, height))
                    {
                        using (RenderBridge targetBridge = RenderBridge.FromHandle(target.GetBitmap()))
                        {
                            targetBridge.SetColor(UnitKind.Point);
                            targetBridge.SetWidth(1f);
                            // The backdrop is drawn through the same chain: a one-unit pan, both
                            // inverse matrices, the 0.75 factor and then the enlargement. This
                            // puts it in the same coordinates as the path.
                            targetBridge.Pan(-1f, 0f);
                            targetBridge.Show(textureMatrix);
                            targetBridge.Show(groupMatrix);
                            targetBridge.Zoom(0.75f, 0.75f, MatrixOrder.Append);
                            targetBridge.Zoom(scaleX, scaleY, MatrixOrder.Append);
                            targetBridge.Blit((Canvas2)image, 0, 0);
                            targetBridge.Commit();
                            // The path and the fill layer get the same enlargement as the
                            // backdrop, so the texture fill painted by Embed lines up over it.
                            path.ApplyTransform(new AffineMatrix8(scaleX, 0f, 0f, scaleY, 0f, 0f));
                            layer.Scale(scaleX, scaleY, MatrixOrder.Append);
                            targetBridge.Embed(layer, path);
                            using (MemoryStream memoryStream = new MemoryStream())
                            {
                                // The new bitmap is encoded in the source texture's own raw
                                // format, so the copy keeps the same kind of image data.
                                target.Save(memoryStream, source.GetRawFormat());
                                TextureData copy = new TextureData(BinaryUtil.ReadStreamBytes(memoryStream));
                                copy.SetMinimumValue(texture.GetMinimumValue());
                                // ayof is given 1/scaleX and 1/scaleY, prepended, before the
                                // transform is copied to the new texture; this offsets the
                                // enlargement, so an image 1.333 times larger is shown at the
                                // original size.
                                texture.GetTransform().ayof((double)(1f / scaleX), (double)(1f / scaleY), MatrixOrder.Prepend);
                                copy.SetTransform(texture.GetTransform());
                                copy.SetOwner(texture.GetOwner());
                                // The new texture keeps the original minimum value and owner
                                // before it is handed to the group's __na2028729eeacc9e341b77e27.
                                group.__na2028729eeacc9e341b77e27(copy);
                            }
                        }
                    }
                }
            }
        }
    }

    private void RasterizeColorFill(ShapeGroup group)
    {
        PathBuilderVisitor boundsBuilder = new PathBuilderVisitor();
        // The group's bounds are taken before rendering; they fix both the crop rectangle and the
        // final placement of the texture.
        FloatRect bounds = boundsBuilder.Build(group);
        NodeBase5 node = group;
        while (node.GetParent() != null)
        {
            node = node.GetParent();
        }
        ToleranceValue root = node as ToleranceValue;
        using (RasterImage3 image = new RasterImage3(root.GetRoundedScale(), root.GetRoundedOffset()))
        {
            using (RenderBridge bridge = RenderBridge.FromHandle(image))
            {
                bridge.Resize(PrimitiveFactory.CreateWrapper138(), (FloatRect)new IntRectangle(IntPoint.cemb, image.GetSize()));
                targetGroup = group;
                RenderContext2 context = new RenderContext2(image, bridge);
                // The first pass draws everything beneath the group. After the stop is reset, the
                // group itself is drawn over that backdrop, so its translucent color is blended
                // into the bitmap.
                RenderWith(root, context);
                stopped = false;
                targetGroup = null;
                RenderWith(group, context);
                AffineMatrix8 pixelMatrix = new AffineMatrix8();
                // 1.3333334 is the reciprocal of the 0.75 factor used when the texture is placed
                // back, so bounds are enlarged here and shrunk by the same ratio below.
                pixelMatrix.Scale(1.3333334f, 1.3333334f);
                Offset2D[] points = new Offset2D[1] { bounds.GetSize().ToPointF() };
                pixelMatrix.TransformPoints(points);
                // Sizes are rounded up so the crop never cuts off a partial pixel; for a bounds
                // width of 10 the scaled width is 13.333 and the bitmap is 14 pixels wide.
                int width = (int)Math.Ceiling(points[0].GetX());
                int height = (int)Math.Ceiling(points[0].GetY());
                // The error is zero or negative, as a share of the unrounded size: for 13.333
                // against 14 it is about -0.05.
                float widthError = (points[0].GetX() - width) / points[0].GetX();
                float heightError = (points[0].GetY() - height) / points[0].GetY();
                using (RasterImage3 cropped = new RasterImage3(width, height))
                {
                    using (RenderBridge croppedBridge = RenderBridge.FromHandle(cropped))
                    {
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            AffineMatrix8 target = croppedBridge.GetTarget();
                            points = new Offset2D[1] { bounds.GetLocation() };
                            pixelMatrix.TransformPoints(points);
                            // Translating by the negated, scaled bounds origin moves the group's
                            // top-left corner to pixel (0, 0) of the cropped bitmap before the
                            // backdrop is copied in.
                            target.Translate(-points[0].GetX(), -points[0].GetY());
                            croppedBridge.SetTarget(target);
                            croppedBridge.Blit((Canvas2)image, 0, 0);
                            // The cropped bitmap is saved through TiffCompressionHelper with the
                            // value 100 and becomes the pixel data of the new texture.
                            TiffCompressionHelper.SaveWithCompression(cropped, memoryStream, 100);
                            TextureData texture = new TextureData(memoryStream.ToArray());
                            texture.GetTransform().ayog((double)bounds.GetX(), (double)bounds.GetY());
                            pixelMatrix = new AffineMatrix8();
                            // The 0.75 factor is reduced by the rounding error, so the extra pixel
                            // does not stretch the fill: in the example 0.75 × (1 − 0.05) =
                            // 0.7125, and 14 × 0.7125 ≈ 10, the original width.
                            pixelMatrix.Scale(0.75f + 0.75f * widthError, 0.75f + 0.75f * heightError);
                            // The texture transform receives the bounds origin through ayog and
                            // this corrected scale through ayoh before the texture is handed to
                            // the group.
                            texture.GetTransform().ayoh(TransformHexConverter.ToTransform(pixelMatrix));
                            group.__na2028729eeacc9e341b77e27(texture);
                        }
                    }
                }
            }
        }
    }

    public BitmapTexture CreateRasterizedCopy(BitmapTexture texture)
    {
        targetTexture = texture;
        NodeBase5 node = texture;
        while (node.GetParent() != null)
        {
            node = node.GetParent();
        }
        ToleranceValue root = node as ToleranceValue;
        FloatRect imageBounds;
        // The texture's pixel data is decoded only to read its width and height; these fix the
        // size of the resulting bitmap.
        using (MemoryStream stream = new MemoryStream(texture.GetPixelData()))
        {
            using (Canvas2 canvas = Canvas2.OpenStream(stream))
            {
                float x = 0f;
                float y = 0f;
                PixelPoint pixelSize = canvas.GetSize();
                float imageWidth = pixelSize.GetX();
                pixelSize = canvas.GetSize();
                imageBounds = new FloatRect(x, y, imageWidth, pixelSize.GetY());
            }
        }
        FloatRect placement = texture.BuildPlacement();
        using (RasterImage3 image = new RasterImage3(root.GetRoundedScale(), root.GetRoundedOffset()))
        {
            using (RenderBridge bridge = RenderBridge.FromHandle(image))
            {
                RenderContext2 graphics = new RenderContext2(image, bridge);
                // Renders the tree up to and including targetTexture, since SetParent stops after
                // drawing it.
                RenderWith(root, graphics);
                FloatPoint textureSize = texture.GetSize();
                // The region is at least as large as the root's GetScale and GetOffset values,
                // converted and rounded, even when the texture itself is smaller.
                int width = UnitConverter3.PointsToPixelsRounded(Math.Max(textureSize.GetX(), root.GetScale()));
                textureSize = texture.GetSize();
                int height = UnitConverter3.PointsToPixelsRounded(Math.Max(textureSize.GetY(), root.GetOffset()));
                using (RasterImage3 region = new RasterImage3(width, height))
                {
                    using (RenderBridge regionBridge = RenderBridge.FromHandle(region))
                    {
                        regionBridge.SetColor(UnitKind.Point);
                        regionBridge.SetWidth(1f);
                        // The pan by the negated placement origin, with the inverted transform of
                        // the main bridge, brings the texture's placed area to the region's
                        // top-left before the backdrop is copied.
                        regionBridge.Pan(-placement.GetLocation().GetX(), -placement.GetLocation().GetY());
                        AffineMatrix8 matrix = bridge.GetTarget();
                        matrix.Invert();
                        regionBridge.Show(matrix);
                        regionBridge.Blit((Canvas2)image, Offset2D.cucy);
                    }
                    using (RasterImage3 result = new RasterImage3((int)imageBounds.GetWidth(), (int)imageBounds.GetHeight()))
                    {
                        using (RenderBridge resultBridge = RenderBridge.FromHandle(result))
                        {
                            resultBridge.SetColor(UnitKind.Point);
                            resultBridge.SetWidth(1f);
                            // The zoom maps the placement, converted at 96 dpi, onto the texture's
                            // own pixel size, so the result has exactly as many pixels as the
                            // source image.
                            resultBridge.Zoom(imageBounds.GetWidth() / UnitConverter3.PointsToPixelsAtLeastOne(placement.GetWidth(), 96.0), imageBounds.GetHeight() / UnitConverter3.PointsToPixelsRoundedAtDpi(placement.GetHeight(), 96.0));
                            resultBridge.Attach(Color2.fgmq());
                            resultBridge.Blit((Canvas2)region, Offset2D.cucy);
                        }
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            // The result is always written as JPEG, whatever format the source
                            // texture used.
                            result.Write6(memoryStream, ImageFormatId.GetJpeg());
                            memoryStream.Seek(0L, SeekOrigin.Begin);
                            // The copy keeps the original origin, size, palette and mask and takes
                            // the value from texture.GetValue(); only the pixel data is new.
                            BitmapTexture copy = new BitmapTexture(texture.GetOrigin(), texture.GetSize(), memoryStream.ToArray(), texture.GetPalette(), texture.GetMask());
                            copy.__n1a9b0bd862eb76e6276ccbde(texture.GetValue());
                            return copy;
                        }
                    }
                }
            }
        }
    }
}
