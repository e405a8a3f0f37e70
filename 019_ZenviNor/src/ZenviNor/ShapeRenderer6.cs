/*
 * Draws a text shape into a layered image, either as a rendered raster layer or as an editable
 * text layer, chosen by the shape's IsVisible result. Render brackets both paths with PushState
 * and RestoreState on the serializer, whose GetStack transforms position the text. One
 * RenderState3 built in the constructor is the base text format; where right-to-left settings are
 * needed a clone is changed and disposed, so this class never modifies the shared format after
 * construction.
 */
using System;
using System.IO;

namespace ZenviNor
{
    internal sealed class ShapeRenderer6
    {
        private readonly NodeSerializer3 stateStack;
        private readonly RenderState3 textFormat;

        public ShapeRenderer6(NodeSerializer3 serializer)
        {
            stateStack = serializer;
            // Built from the read-only default with MeasureTrailingSpaces ORed into its flags,
            // which keeps any flags already set.
            textFormat = new RenderState3(RenderState3.GetReadOnlyDefault());
            textFormat.SetHandle(textFormat.GetHandle() | TextFlags.MeasureTrailingSpaces);
        }

        public void Render(PsdImage2 image, TextShape shape)
        {
            // The shape is pushed before either path reads GetStack and restored afterwards, so
            // both paths read the stack as it stands while this shape is pushed. IsVisible true
            // draws a raster layer; false builds a text layer.
            stateStack.PushState(shape);
            if (shape.IsVisible())
            {
                RenderAsRaster(image, shape);
            }
            else
            {
                RenderAsTextLayer(image, shape);
            }

            stateStack.RestoreState(shape);
        }

        private void RenderAsTextLayer(PsdImage2 image, TextShape shape)
        {
            Transform2 transform = new Transform2();
            FloatRect origin = default;
            // Folds every stack transform into one matrix, appending each in the order GetStack
            // enumerates them.
            foreach (Transform2 item in stateStack.GetStack())
            {
                transform.Multiply(item, MatrixOrder.Append);
            }

            FloatRect transformedBounds = shape.GetBoundingBox();
            transformedBounds = transform.TransformRectangle(transformedBounds);
            FloatRect boundingBox = shape.GetBoundingBox();
            origin = boundingBox;
            int left = (int)origin.GetX();
            FloatRect boundingBox2 = shape.GetBoundingBox();
            origin = boundingBox2;
            // Left and top come from the untransformed bounding box, while width and height are
            // twice the absolute transformed size, truncated to int. Example: a transformed width
            // of -40.6 and height of 10.2 give 81 and 20.
            Rectangle textRectangle = new Rectangle(left, (int)origin.GetY(),
                (int)(Math.Abs(transformedBounds.GetWidth()) * 2.0f), (int)(Math.Abs(transformedBounds.GetHeight() * 2.0f)));
            DrawableObject layer = image.AddTextLayer(shape.GetText(), textRectangle);
            ILayerCollection collection = layer.GetCollection();
            // Only the first entry of the new layer's collection is styled, so GetAll must return
            // at least one item or indexing throws.
            INamedValue4 namedValue = collection.GetAll()[0];
            IDrawingStyle style = namedValue.GetValue();
            // Font settings are copied unless the location brush is null or is of kind 0 with a
            // SolidFill color equal to ArgbColor3.Transparent; the cast happens only for kind 0.
            if (shape.GetLocation() != null && (shape.GetLocation().GetKind() != 0 ||
                                                ((SolidFill)shape.GetLocation()).GetShape() != ArgbColor3.Transparent))
            {
                style.SetName(shape.GetFont().GetFamilyName());
                style.SetWidth(shape.GetFont().GetSize());
                // A single style sets one flag: Bold calls SetIsDashed, Italic SetIsHidden,
                // Underline SetIsLocked, Strikeout SetIsSelectable, and Regular sets none.
                switch (shape.GetFont().GetStyle())
                {
                    case FontStyle3.Bold:
                        style.SetIsDashed(true);
                        break;
                    case FontStyle3.Italic:
                        style.SetIsHidden(true);
                        break;
                    case FontStyle3.Underline:
                        style.SetIsLocked(true);
                        break;
                    case FontStyle3.Strikeout:
                        style.SetIsSelectable(true);
                        break;
                    case FontStyle3.Regular:
                        break;
                    // Combined styles land here: any bit outside the four known flags throws,
                    // otherwise each set bit calls its setter, so Bold | Underline calls
                    // SetIsDashed and SetIsLocked.
                    default:
                        FontStyle3 fontStyle = shape.GetFont().GetStyle();
                        if ((fontStyle & ~(FontStyle3.Bold | FontStyle3.Italic | FontStyle3.Underline | FontStyle3.Strikeout)) != 0)
                        {
                            throw new ArgumentOutOfRangeException();
                        }

                        if ((fontStyle & FontStyle3.Bold) != 0)
                        {
                            style.SetIsDashed(true);
                        }

                        if ((fontStyle & FontStyle3.Italic) != 0)
                        {
                            style.SetIsHidden(true);
                        }

                        if ((fontStyle & FontStyle3.Underline) != 0)
                        {
                            style.SetIsLocked(true);
                        }

                        if ((fontStyle & FontStyle3.Strikeout) != 0)
                        {
                            style.SetIsSelectable(true);
                        }

                        break;
                }

                if (shape.GetFont().GetVariant() == FontVariant.SmallCaps)
                {
                    style.SetClipPath(CapsKind.SmallCaps);
                }
            }

            // The stroke uses the same transparency test as the font block, applied to the bounds
            // brush; a null bounds or null brush skips the stroke.
            if (shape.GetBounds() != null && shape.GetBounds().GetBrush() != null && (shape.GetBounds().GetBrush().GetKind() != 0 ||
                                                                ((SolidFill)shape.GetBounds().GetBrush()).GetShape() != ArgbColor3.Transparent))
            {
                // Solid maps to Color, hatch and texture to Pattern, both gradient kinds to
                // Gradient; any other kind throws before a stroke is added.
                PaintType paintType = shape.GetBounds().GetBrush().GetKind() switch
                {
                    BrushType3.Solid => PaintType.Color,
                    BrushType3.Hatch or BrushType3.Texture => PaintType.Pattern,
                    BrushType3.LinearGradient or BrushType3.PathGradient => PaintType.Gradient,
                    _ => throw new ArgumentOutOfRangeException()
                };
                StrokeAdapter stroke = layer.GetEffects().AddStroke(paintType);
                // The stroke width is the opacity truncated to int, so 2.9 gives 2.
                stroke.SetWidth((int)shape.GetOpacity());
                stroke.SetAlignment(LineAlignment.Outside);
                namedValue.GetValue()
                    .SetBackColor(Color.FromArgb(shape.GetAnchor().Red2(), shape.GetAnchor().Green2(),
                        shape.GetAnchor().Blue2()));
                // Only a solid brush gets its stroke color set here, from the anchor's red, green
                // and blue; pattern and gradient kinds are left as they are.
                switch (shape.GetBounds().GetBrush().GetKind())
                {
                    case BrushType3.Solid:
                        ((TintedStyle)stroke.GetColor()).SetColor(Color.FromArgb(shape.GetAnchor().Red2(),
                            shape.GetAnchor().Green2(), shape.GetAnchor().Blue2()));
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                    case BrushType3.Hatch:
                    case BrushType3.Texture:
                    case BrushType3.LinearGradient:
                    case BrushType3.PathGradient:
                        break;
                }
            }

            namedValue.GetValue()
                .SetForeColor(Color.FromArgb(shape.GetOrigin().ToArgb()));
            // The layer's six values are read as M11, M12, M21, M22, OffsetX, OffsetY, combined
            // with the stack transform and written back in the same slot order.
            Transform2 layerTransform = new Transform2(layer.GetTransform()[0], layer.GetTransform()[1], layer.GetTransform()[2], layer.GetTransform()[3],
                layer.GetTransform()[4], layer.GetTransform()[5]);
            transform.Multiply(layerTransform);
            layer.GetTransform()[0] = transform.GetM11();
            layer.GetTransform()[1] = transform.GetM12();
            layer.GetTransform()[2] = transform.GetM21();
            layer.GetTransform()[3] = transform.GetM22();
            layer.GetTransform()[4] = transform.GetOffsetX();
            layer.GetTransform()[5] = transform.GetOffsetY();
            collection.Clear();
        }

        private void RenderAsRaster(PsdImage2 image, TextShape shape)
        {
            // Fonts smaller than 0.1 return before any temp files or raster exist, so no layer is
            // added for them.
            if (shape.GetFont().GetSize() < 0.1f)
            {
                return;
            }

            // Temp files from font loading live until the outer finally disposes the manager,
            // after both the fill and outline fonts are done with.
            TempFileManager tempFiles = new TempFileManager();
            try
            {
                FloatPoint size = shape.GetSize();
                int width = (int)size.GetX();
                size = shape.GetSize();
                using RasterImage3 raster = new RasterImage3(width, (int)size.GetY());
                raster.SetResolution(96f, 96f);
                raster.MakeTransparent();
                RenderBridge bridge = RenderBridge.FromHandle(raster);
                try
                {
                    bridge.SetColor(UnitKind.Point);
                    bridge.SetWidth(1f);
                    // The same point anchors both the filled text and the outline path.
                    Offset2D rotationPoint = new Offset2D(shape.GetPositionX(), shape.GetLeftOffset());
                    // Stack transforms go onto the bridge before any drawing, so they place both
                    // fill and outline.
                    ApplyTransforms(bridge);
                    if (shape.GetLocation() != null && (shape.GetLocation().GetKind() != 0 ||
                                                        ((SolidFill)shape.GetLocation()).GetShape() != ArgbColor3.Transparent))
                    {
                        using (DisposableResource brush = BrushConverter2.CreateBrush(shape.GetLocation()))
                        using (TextFont font = FontCache2.LoadFont(shape.GetFont(), tempFiles, UnitKind.Point))
                        {
                            RenderState3 state = textFormat;
                            if (shape.IsVisible())
                            {
                                state = state.Clone();
                                SetRightToLeft(state);
                            }

                            try
                            {
                                bridge.Export(shape.GetText(), font, brush, rotationPoint, state);
                            }
                            finally
                            {
                                // Only a clone is disposed, since textFormat is reused by later
                                // calls.
                                if (!ReferenceEquals(state, textFormat))
                                {
                                    state.Dispose();
                                }
                            }
                        }
                    }

                    if (shape.GetBounds() != null && shape.GetBounds().GetBrush() != null && (shape.GetBounds().GetBrush().GetKind() != 0 ||
                        ((SolidFill)shape.GetBounds().GetBrush()).GetShape() != ArgbColor3.Transparent))
                    {
                        using PathBuilder5 path = new PathBuilder5();
                        // The outline uses the same direction and alignment as the fill.
                        using RenderState3 outlineState = textFormat.Clone();
                        if (shape.IsVisible())
                        {
                            SetRightToLeft(outlineState);
                        }

                        // Loaded separately from the fill's font and disposed right after
                        // AddString uses it.
                        TextFont font = FontCache2.LoadFont(shape.GetFont(), tempFiles, UnitKind.Point);
                        try
                        {
                            path.AddString(shape.GetText(), font.GetFamily(), (int)font.GetStyle(),
                                shape.GetFont().GetSize(), rotationPoint, outlineState);
                        }
                        finally
                        {
                            font?.Dispose();
                        }

                        using (Pen4 pen = RenderSettingsFactory.CreateStyle(shape.GetBounds(), bridge.GetTarget()))
                        {
                            bridge.Bind(pen, path);
                        }
                    }
                }
                finally
                {
                    // The bridge is disposed before raster.Write6 encodes the raster below.
                    bridge?.Dispose();
                }

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    raster.Write6(memoryStream, ImageFormatId.GetPng());
                    // Rewound so ImageSource reads the PNG from its first byte.
                    memoryStream.Position = 0;
                    ImageSource source = null;
                    // On success the source stays with the image layer and is not disposed here;
                    // only a failure in construction or AddLayer disposes it before rethrowing.
                    try
                    {
                        source = new ImageSource(memoryStream);
                        image.AddLayer(source);
                    }
                    catch (Exception)
                    {
                        source?.Dispose();
                        throw;
                    }
                }
            }
            catch (ArgumentException ex)
            {
                // Any ArgumentException from building or adding the raster is rethrown with the
                // shape's width, height and original message, keeping the original as inner
                // exception.
                FloatPoint size = shape.GetSize();
                throw new ArgumentException(
                    string.Format(ResourceStrings2.GetString(-923663380), size.GetX(), shape.GetSize().GetY(), ex.Message),
                    ex);
            }
            finally
            {
                ((IDisposable)tempFiles).Dispose();
            }
        }

        // Sets the right-to-left flag and swaps the mode, for both the fill and the outline.
        private static void SetRightToLeft(RenderState3 state)
        {
            state.SetHandle(state.GetHandle() | TextFlags.DirectionRightToLeft);
            // The mode becomes the absolute value of mode minus 2: 0 and 2 trade places, 1 stays
            // 1, and 3 becomes 1.
            state.SetFrontMode((BrushStyle2)Math.Abs((int)state.GetFrontMode() - 2));
        }

        private void ApplyTransforms(RenderBridge bridge)
        {
            // Each transform becomes a matrix, is prepended to the bridge's transform and is
            // disposed right after.
            foreach (Transform2 item in stateStack.GetStack())
            {
                using AffineMatrix8 matrix = TransformHexConverter.ToMatrix(item);
                bridge.Show(matrix, MatrixOrder.Prepend);
            }
        }
    }
}
