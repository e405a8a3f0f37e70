internal static partial class ShapeFillFactory {
    /// <summary>
    /// Picks the fill from the style's foreground kind. Pattern, Texture and Picture use the
    /// style's image bytes and fall back to a solid fill when those are null. ShadeShape,
    /// ShadeCenter and the four linear shade kinds build gradients from the transformer's target
    /// shape. Solid, or any unlisted kind, gives a solid fill. size is the area the fill covers,
    /// and scale is used only in the Texture case.
    /// </summary>
    internal static FillSource2 CreateFillForType(IBrushStyle style, System.Drawing.SizeF size, float scale, ShapeTransformer transformer, bool fitToShape, DrawingShape drawing) {
        global::ZenbeMex.Drawing.Shape shape = transformer.GetTargetShape();
        ChoiceSetFourteen fillType = style.GetForeground();
        FillSource2 fill;
        switch (fillType) {
        case ChoiceSetFourteen.Pattern:
            fill = CreateTextureFill(style.ImageBytes, style.ForeColor(), style.BackColor(), (float)style.ForeOpacity());
            break;
        case ChoiceSetFourteen.Texture:
            fill = CreateScaledFill(style, scale, fitToShape);
            break;
        case ChoiceSetFourteen.Picture:
            fill = CreatePictureFill(style, transformer, fitToShape);
            break;
        case ChoiceSetFourteen.ShadeShape:
            // Word art or an empty shape gets the rectangular shape gradient. Otherwise the path
            // of drawing is filled around the middle of size, e.g. (100, 50) for a 200 by 100
            // area.
            fill = shape.IsWordArt || ImageHelper.IsEmpty(shape) ? CreateShapeFill(shape, size) : CreatePathFill(shape, drawing, new System.Drawing.PointF(size.Width * 0.5f, size.Height * 0.5f));
            break;
        case ChoiceSetFourteen.ShadeCenter:
            fill = CreateShapeFill(shape, size);
            break;
        case ChoiceSetFourteen.Shade:
        case ChoiceSetFourteen.ShadeScale:
        case ChoiceSetFourteen.ShadeTitle:
        case ChoiceSetFourteen.ShadeLinear:
            fill = CreateRotatedFill(shape, size);
            break;
        case ChoiceSetFourteen.Solid:
        default:
            fill = CreateSolidFill(style.ForeColor(), style.ForeOpacity());
            break;
        }
        return fill;
    }

    /// <summary>
    /// Any alpha other than 255 is kept and opacity is ignored. Only a fully opaque color takes 255
    /// × opacity, truncated, so opacity 0.5 gives alpha 127.
    /// </summary>
    private static ColorValue2 ApplyOpacity(ColorValue2 color, double opacity) {
        return new ColorValue2(color.GetAlpha() != 255 ? color.GetAlpha() : (int)(255d * opacity), color);
    }

    internal static FillSource2 CreateSolidFill(ColorValue2 color, double opacity) {
        return new SolidFill(ApplyOpacity(color, opacity));
    }

    /// <summary>
    /// Without image bytes this falls back to a solid fore color at full opacity, ignoring the
    /// opacity argument. The color map array runs black, fore color, white, back color. The 0.75
    /// scale is prepended, so it applies before the brush's existing transform.
    /// </summary>
    internal static FillSource2 CreateTextureFill(byte[] imageBytes, ColorValue2 foreColor, ColorValue2 backColor, float opacity) {
        if (imageBytes == null) {
            return CreateSolidFill(foreColor, 1d);
        }
        BrushTarget brush = new BrushTarget(imageBytes, true);
        ColorValue2[] colorMap = new ColorValue2[4];
        colorMap[0] = ColorValue2.Black;
        colorMap[1] = foreColor;
        colorMap[2] = ColorValue2.White;
        colorMap[3] = backColor;
        brush.SetColorMap(colorMap);
        brush.SetOpacity(opacity);
        brush.GetTransform().Scale(0.75f, 0.75f, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        return brush;
    }

    /// <summary>
    /// With tile true, the image repeats and is sized by ScaleToShape. Otherwise it is clamped and
    /// placed by the transformer, using the decoded image size and the style's rotation flag.
    /// </summary>
    internal static FillSource2 CreatePictureFill(IBrushStyle style, ShapeTransformer transformer, bool tile) {
        if (style.ImageBytes == null) {
            return CreateSolidFill(style.ForeColor(), style.ForeOpacity());
        }
        BrushTarget brush = new BrushTarget(style.ImageBytes, tile ? System.Drawing.Drawing2D.WrapMode.Tile : System.Drawing.Drawing2D.WrapMode.Clamp);
        brush.SetOpacity((float)style.ForeOpacity());
        if (tile) {
            ScaleToShape(brush, transformer);
        } else {
            ImageInfo2 info = ImageCodecHelper.LoadFromBytes(style.ImageBytes);
            brush.SetTransform(transformer.BuildTransform(info.GetSize(), style.IsRotated()));
        }
        return brush;
    }

    /// <summary>
    /// transformer may be null, as CreateScaledFill passes it. In that case, for metafiles, and for
    /// targets that are neither images nor picture or texture fills, only the resolution scaling
    /// applies. A 200-wide target over a 100-wide image appends scaleX 2, and a resolution of 144
    /// appends 0.5 on both axes.
    /// </summary>
    private static void ScaleToShape(BrushTarget brush, ShapeTransformer transformer) {
        ImageInfo2 info = ImageCodecHelper.LoadFromBytes(brush.GetImageBytes());
        if (!info.IsMetafile() && transformer != null) {
            if (transformer.GetTargetShape().IsImage
                || transformer.GetTargetShape().GetFillStyle().GetForeground() == ChoiceSetFourteen.Picture
                || transformer.GetTargetShape().GetFillStyle().GetForeground() == ChoiceSetFourteen.Texture) {
                float width = transformer.GetScaledBaseSize().Width;
                float height = transformer.GetScaledBaseSize().Height;
                float scaleX = (float)(width / info.GetWidth());
                float scaleY = (float)(height / info.GetHeight());
                brush.GetTransform().Scale(scaleX, scaleY, System.Drawing.Drawing2D.MatrixOrder.Append);
            }
        }
        float resolutionScaleX = (float)(72d / info.GetResolution());
        float resolutionScaleY = (float)(72d / info.GetResolution());
        brush.GetTransform().Scale(resolutionScaleX, resolutionScaleY, System.Drawing.Drawing2D.MatrixOrder.Append);
    }

    /// <summary>
    /// Treated as one color when there are no color stops, fore and back colors share the same
    /// ARGB, and the fore opacity equals GetOffset, which serves as the back color's opacity in
    /// ApplyTwoColorGradient.
    /// </summary>
    private static bool IsUniformGradient(IBrushStyle style) {
        return HasNoColorStops(style) && style.ForeColor().ToArgb() == style.BackColor().ToArgb() && style.ForeOpacity() == style.GetOffset();
    }

    private static bool HasNoColorStops(IBrushStyle style) {
        return style.ColorStops() == null || style.ColorStops().Length == 0;
    }

    /// <summary>
    /// A null or empty stop list uses the fore and back colors. Only a non-empty list reaches
    /// ApplyMultiColorGradient, so that method never sees an empty array.
    /// </summary>
    private static void ApplyGradientStops(global::ZenbeMex.Drawing.Shape shape, BrushOptions options) {
        if (HasNoColorStops(shape.GetFillStyle())) {
            ApplyTwoColorGradient(shape, options);
            return;
        }
        ApplyMultiColorGradient(shape, options);
    }

    /// <summary>
    /// The back color is resolved against the shape first. The start color takes the fore opacity
    /// and the end color takes GetOffset, before the focus is applied.
    /// </summary>
    private static void ApplyTwoColorGradient(global::ZenbeMex.Drawing.Shape shape, BrushOptions options) {
        IBrushStyle style = shape.GetFillStyle();
        ColorValue2 foreColor = style.ForeColor();
        ColorValue2 backColor = ColorConverter.ResolveColor(style.BackColor(), shape);
        ColorValue2 startColor = ApplyOpacity(foreColor, style.ForeOpacity());
        backColor = ApplyOpacity(backColor, style.GetOffset());
        GradientStop3[] stops = ColorGradientBuilder.BuildGradientStops(startColor, backColor);
        options.SetStops(ApplyFocus(stops, style));
    }

    private static void ApplyMultiColorGradient(global::ZenbeMex.Drawing.Shape shape, BrushOptions options) {
        IBrushStyle style = shape.GetFillStyle();
        GradientStopInfo[] sourceStops = style.ColorStops();
        int count = sourceStops.Length;
        GradientStop3[] stops = new GradientStop3[count];
        for (int i = 0; i < count; i++) {
            // Opacity runs linearly from GetOffset at position 0 to ForeOpacity at position 1.
            // With 0.2 and 1.0, a stop at 0.5 gets 0.6.
            double position = (float)UnitConverter.ToFraction(sourceStops[i].Position);
            double opacity = style.GetOffset() + (style.ForeOpacity() - style.GetOffset()) * position;
            ColorValue2 color = ApplyOpacity(sourceStops[i].Color, opacity);
            stops[i] = new GradientStop3(color, (float)position);
        }
        // Stops are padded so the gradient spans 0 to 1. Positions 0.2 and 0.8 become 0, 0.2, 0.8
        // and 1, with the end colors repeated. Only the first and last array entries are checked,
        // so the stops are taken in their given order.
        int total = stops.Length;
        if (stops[0].GetPosition() > 0f) {
            total++;
        }
        if (stops[stops.Length - 1].GetPosition() < 1f) {
            total++;
        }
        GradientStop3[] result = stops;
        if (total > stops.Length) {
            result = new GradientStop3[total];
            int offset = 0;
            if (stops[0].GetPosition() > 0f) {
                result[0] = new GradientStop3(stops[0].GetColor(), 0f);
                offset++;
            }
            System.Array.Copy(stops, 0, result, offset, stops.Length);
            if (stops[stops.Length - 1].GetPosition() < 1f) {
                result[total - 1] = new GradientStop3(stops[stops.Length - 1].GetColor(), 1f);
            }
        }
        options.SetStops(ApplyFocus(result, style));
    }

    /// <summary>
    /// Focus comes from GetDepth as a percentage. Diagonal shade angles shift it by 100 toward the
    /// other sign, so 50 becomes -50, -30 becomes 70 and 0 becomes 100. A focus of 0 leaves the
    /// stops unchanged, 100 reverses them with mirrored positions, and any other value returns
    /// twice as many stops mirrored about the focus point.
    /// </summary>
    private static GradientStop3[] ApplyFocus(GradientStop3[] stops, IBrushStyle style) {
        float focus = style.GetDepth();
        if (HasDiagonalAngle(style)) {
            focus = focus > 0f ? focus - 100f : focus + 100f;
        }
        if (focus == 0f) {
            return stops;
        }
        GradientStop3[] result;
        int count = stops.Length;
        if (focus == 100f) {
            result = new GradientStop3[stops.Length];
            for (int i = 0; i < count; i++) {
                result[count - 1 - i] = new GradientStop3(stops[i].GetColor(), 1f - stops[i].GetPosition());
            }
            return result;
        }
        // With two stops A at 0 and B at 1, focus 50 gives A 0, B 0.5, B 0.5, A 1. Focus -50 reads
        // the stops in reverse and gives B 0, A 0.5, A 0.5, B 1.
        focus *= 0.01f;
        float startScale, endScale;
        if (focus > 0f) {
            startScale = 1f - focus;
            endScale = focus;
        } else {
            startScale = -focus;
            endScale = 1f + focus;
        }
        result = new GradientStop3[count * 2];
        for (int i = 0; i < count; i++) {
            GradientStop3 stop = stops[focus > 0f ? i : count - 1 - i];
            float position = focus > 0f ? stop.GetPosition() : 1f - stop.GetPosition();
            result[i] = new GradientStop3(stop.GetColor(), position * startScale);
            result[result.Length - 1 - i] = new GradientStop3(stop.GetColor(), 1f - position * endScale);
        }
        return result;
    }

    /// <summary>
    /// Builds a closed path and a gradient center, which GeometryHelper3.GetPointInRect places from
    /// GetSpacing and GetWeight. When the fill rotates with the shape, the path is the rotated
    /// rectangle and the center is rotated about the middle of the area. Otherwise both use the
    /// axis-aligned box around the rotated rectangle.
    /// </summary>
    internal static FillSource2 CreateShapeFill(global::ZenbeMex.Drawing.Shape shape, System.Drawing.SizeF size) {
        IBrushStyle style = shape.GetFillStyle();
        System.Drawing.PointF center;
        DrawingShape drawing = new DrawingShape();
        PathFigure figure = new PathFigure();
        figure.SetClosed(true);
        drawing.GetPath().GetFigures().Add(figure);
        System.Drawing.RectangleF bounds = new System.Drawing.RectangleF(0f, 0f, size.Width, size.Height);
        if (shape.RotatesFill()) {
            center = GeometryHelper3.GetPointInRect((float)style.GetSpacing(), (float)style.GetWeight(), bounds);
            center = GeometryHelper3.RotatePoint(center, GeometryHelper3.GetCenter(bounds), (float)shape.Rotation);
            System.Drawing.PointF[] corners = GeometryHelper3.GetRotatedCorners(bounds, (float)shape.Rotation);
            figure.AddPolygon(corners, false);
        } else {
            System.Drawing.RectangleF rotatedBounds = GeometryHelper3.GetRotatedBounds(bounds, (float)shape.Rotation);
            center = GeometryHelper3.GetPointInRect((float)style.GetSpacing(), (float)style.GetWeight(), rotatedBounds);
            figure.AddRectangle(rotatedBounds);
        }
        return CreatePathFill(shape, drawing, center);
    }

    /// <summary>
    /// An empty size yields null rather than a fill, and a uniform gradient becomes a solid fill.
    /// The gradient angle is -GetScale() - 90, so a style angle of 0 gives -90 and -45 gives -45.
    /// </summary>
    internal static FillSource2 CreateRotatedFill(global::ZenbeMex.Drawing.Shape shape, System.Drawing.SizeF size) {
        IBrushStyle style = shape.GetFillStyle();
        if (ImageHelper.IsEmpty(size)) {
            return null;
        }
        if (IsUniformGradient(style)) {
            return CreateSolidFill(style.ForeColor(), style.ForeOpacity());
        }
        System.Drawing.RectangleF bounds = new System.Drawing.RectangleF(0f, 0f, size.Width, size.Height);
        float angle = -(float)style.GetScale() - 90f;
        float rotation = (float)shape.GetEffectiveRotation();
        System.Drawing.RectangleF gradientBounds;
        TransformMatrix transform = new TransformMatrix();
        // A fill that rotates with the shape gets the shape's effective rotation appended after
        // the angle and the compensation. Otherwise that rotation only widens the bounds the
        // gradient covers and sizes the compensation.
        if (shape.RotatesFill()) {
            transform.RotateAt(angle, GeometryHelper3.GetCenter(bounds), System.Drawing.Drawing2D.MatrixOrder.Append);
            gradientBounds = GeometryHelper3.GetRotatedBounds(bounds, -angle);
            CompensateRotation(transform, angle, bounds);
            transform.RotateAt(rotation, GeometryHelper3.GetCenter(bounds), System.Drawing.Drawing2D.MatrixOrder.Append);
        } else {
            transform.RotateAt(angle, GeometryHelper3.GetCenter(bounds), System.Drawing.Drawing2D.MatrixOrder.Append);
            System.Drawing.RectangleF rotatedBounds = GeometryHelper3.GetRotatedBounds(bounds, rotation);
            gradientBounds = GeometryHelper3.GetRotatedBounds(rotatedBounds, -angle);
            CompensateRotation(transform, angle, rotatedBounds);
        }
        GradientSource gradient = new GradientSource(gradientBounds);
        gradient.SetTransform(transform);
        // A scale just above 1 is prepended, and TileFlipX mirrors the gradient on each repeat
        // along its axis.
        gradient.GetTransform().Scale(1.00001f, 1.00001f, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        gradient.SetWrapMode(System.Drawing.Drawing2D.WrapMode.TileFlipX);
        ApplyGradientStops(shape, gradient);
        return gradient;
    }

    internal static FillSource2 CreateScaledFill(IBrushStyle style, float scale, bool fitToShape) {
        if (style.ImageBytes == null) {
            return CreateSolidFill(style.ForeColor(), style.ForeOpacity());
        }
        BrushTarget brush = new BrushTarget(style.ImageBytes);
        brush.GetTransform().Scale(scale, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        if (fitToShape) {
            ScaleToShape(brush, null);
        }
        return brush;
    }

    /// <summary>
    /// True only for Shade, ShadeScale and ShadeTitle, not ShadeLinear, when the angle truncated to
    /// int is -135, -90 or -45. For example, -45.7 truncates to -45 and counts.
    /// </summary>
    internal static bool HasDiagonalAngle(IBrushStyle style) {
        ChoiceSetFourteen fillType = style.GetForeground();
        if (fillType != ChoiceSetFourteen.Shade && fillType != ChoiceSetFourteen.ShadeScale && fillType != ChoiceSetFourteen.ShadeTitle) {
            return false;
        }
        int angle = (int)style.GetScale();
        if (angle == -135 || angle == -90 || angle == -45) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Angles that are multiples of 90 get no correction. Otherwise the transform is scaled around
    /// (width/2, height/2) by √2 × size over rotated size. A 100 by 100 square at 45 degrees has
    /// rotated bounds about 141.4 wide, giving a factor of 1.
    /// </summary>
    private static void CompensateRotation(TransformMatrix transform, float angle, System.Drawing.RectangleF bounds) {
        if (angle % 90f == 0f) {
            return;
        }
        System.Drawing.RectangleF rotatedBounds = GeometryHelper3.GetRotatedBounds(bounds, angle);
        float diagonal = (float)System.Math.Sqrt(2d);
        transform.Translate(-bounds.Width / 2f, -bounds.Height / 2f, System.Drawing.Drawing2D.MatrixOrder.Append);
        transform.Scale(diagonal * bounds.Width / rotatedBounds.Width, diagonal * bounds.Height / rotatedBounds.Height, System.Drawing.Drawing2D.MatrixOrder.Append);
        transform.Translate(bounds.Width / 2f, bounds.Height / 2f, System.Drawing.Drawing2D.MatrixOrder.Append);
    }
}
