/// <summary>
/// Converts brushes in both directions between the BrushBase model and the SelneNo brush classes,
/// covering solid, hatch, texture, linear-gradient and path-gradient brushes. ToImagingBrush
/// dispatches on GetBrushType, and FromImagingBrush tests the object's class in a fixed order. Each
/// then calls a private overload for that kind of brush. The gradient overloads share ToColorBlend,
/// ToColorStops and CopyBlend to move colour stops and blend factors across. Wrap modes and hatch
/// styles cross by numeric cast. The class also gives callers default blends, blend validation and
/// helpers that round to five decimals.
/// </summary>
internal static class BrushConverter2 {
    /// <summary>
    /// A single factor of 1 at position 1. With only one entry it passes ValidateBlend, whose
    /// endpoint checks start at two entries.
    /// </summary>
    internal static SelneNo.Blend CreateDefaultBlend() {
        SelneNo.Blend blend = new SelneNo.Blend();
        blend.Factors = new float[]{1f};
        blend.Positions = new float[]{1f};
        return blend;
    }

    /// <summary>
    /// Black at position 0 to white at position 1: the smallest blend that ValidateColorBlend
    /// accepts.
    /// </summary>
    internal static SelneNo.ColorBlend CreateDefaultColorBlend() {
        SelneNo.ColorBlend blend = new SelneNo.ColorBlend();
        blend.Colors = new SelneNo.Color[]{SelneNo.Color.Black, SelneNo.Color.White};
        blend.Positions = new float[]{0f, 1f};
        return blend;
    }

    /// <summary>
    /// Checks run in order and the first failure throws. parameterName and blend must be non-null,
    /// and both arrays must be non-empty and of equal length. From two entries on, the first
    /// position must be exactly 0 and the last exactly 1. Example: Positions {0, 0.5, 1} passes and
    /// {0.2, 1} throws, while a lone {0.7} passes because its endpoints are not checked.
    /// </summary>
    internal static void ValidateBlend(SelneNo.Blend blend, string parameterName) {
        if(parameterName == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522900558));
        } else if(blend == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522900531));
        } else if(blend.Factors.Length == 0) {
            throw new System.ArgumentException(StringTable.GetString(1522900516));
        } else if(blend.Positions.Length == 0) {
            throw new System.ArgumentException(StringTable.GetString(1522900492));
        } else if(blend.Factors.Length != blend.Positions.Length) {
            throw new System.ArgumentException(StringTable.GetString(1522900694));
        } else if(blend.Positions.Length >= 2) {
            if(blend.Positions[0] != 0f) {
                throw new System.ArgumentException(StringTable.GetString(1522900631));
            } else if(blend.Positions[blend.Positions.Length - 1] != 1f) {
                throw new System.ArgumentException(StringTable.GetString(1522899298));
            }
        }
    }

    /// <summary>
    /// Stricter than ValidateBlend: it needs at least two colours and two positions, equal counts,
    /// and endpoints fixed at 0 and 1, with no exemption for a single entry.
    /// </summary>
    internal static void ValidateColorBlend(SelneNo.ColorBlend blend, string parameterName) {
        if(parameterName == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522899256));
        } else if(blend == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522899245));
        } else if(blend.Colors.Length < 2) {
            throw new System.ArgumentException(StringTable.GetString(1522899222));
        } else if(blend.Positions.Length < 2) {
            throw new System.ArgumentException(StringTable.GetString(1522899435));
        } else if(blend.Positions.Length != blend.Colors.Length) {
            throw new System.ArgumentException(StringTable.GetString(1522899369));
        } else if(blend.Positions[0] != 0f) {
            throw new System.ArgumentException(StringTable.GetString(1522899032));
        } else if(blend.Positions[blend.Positions.Length - 1] != 1f) {
            throw new System.ArgumentException(StringTable.GetString(1522898972));
        }
    }

    /// <summary>
    /// Rounds each field to five decimals through double. The struct arrives by value, so the
    /// caller's copy is unchanged. Example: X = 0.1234567 becomes 0.12346, and 0.000001 becomes 0.
    /// </summary>
    public static System.Drawing.RectangleF RoundRectangle(System.Drawing.RectangleF rectangle) {
        rectangle.X = (float)System.Math.Round((double)rectangle.X, 5);
        rectangle.Y = (float)System.Math.Round((double)rectangle.Y, 5);
        rectangle.Width = (float)System.Math.Round((double)rectangle.Width, 5);
        rectangle.Height = (float)System.Math.Round((double)rectangle.Height, 5);
        return rectangle;
    }

    /// <summary>
    /// Applies the same five-decimal rounding to a point. A point such as (0.000001, 0) rounds to
    /// (0, 0), which makes IsEmpty true in ConvertLinearGradient.
    /// </summary>
    public static System.Drawing.PointF RoundPoint(System.Drawing.PointF point) {
        point.X = (float)System.Math.Round((double)point.X, 5);
        point.Y = (float)System.Math.Round((double)point.Y, 5);
        return point;
    }

    /// <summary>
    /// Casts to the holder class that matches the reported brush type, so the object's class must
    /// agree with GetBrushType or the cast throws InvalidCastException. A type not listed throws
    /// InvalidOperationException.
    /// </summary>
    public static SelneNo.Brush ToImagingBrush(BrushBase brush) {
        switch (brush.GetBrushType()) {
            case Aspose.Drawing.DrBrushType.Solid:
                return ConvertSolid((SolidBrushHolder)brush);
            case Aspose.Drawing.DrBrushType.Hatch:
                return ConvertHatch((HatchBrush2)brush);
            case Aspose.Drawing.DrBrushType.Texture:
                return ConvertTexture((ImageTextureBrush)brush);
            case Aspose.Drawing.DrBrushType.LinearGradient:
                return ConvertLinearGradient((LinearGradientBrush2)brush);
            case Aspose.Drawing.DrBrushType.PathGradient:
                return ConvertPathGradient((PathGradientBrush2)brush);
            default:
                throw new System.InvalidOperationException(StringTable.GetString(1522899155));
        }
    }

    /// <summary>
    /// Tests the SelneNo classes in order: solid, hatch, texture, linear base, path base. A null
    /// brush fails every as test and ends in the InvalidOperationException, as does any other brush
    /// class.
    /// </summary>
    public static BrushBase FromImagingBrush(SelneNo.Brush brush) {
        SelneNo.Brushes.SolidBrush solidBrush = brush as SelneNo.Brushes.SolidBrush;
        if(solidBrush == null) {
            SelneNo.Brushes.HatchBrush hatchBrush = brush as SelneNo.Brushes.HatchBrush;
            if(hatchBrush == null) {
                SelneNo.Brushes.TextureBrush textureBrush = brush as SelneNo.Brushes.TextureBrush;
                if(textureBrush == null) {
                    SelneNo.Brushes.LinearGradientBrushBase linearBrush = brush as SelneNo.Brushes.LinearGradientBrushBase;
                    if(linearBrush != null) {
                        // This overload returns null for a linear base brush that is neither the
                        // plain nor the multicolour subclass.
                        return ConvertLinearGradient(linearBrush);
                    } else {
                        SelneNo.Brushes.PathGradientBrushBase pathBrush = brush as SelneNo.Brushes.PathGradientBrushBase;
                        if(pathBrush != null) {
                            return ConvertPathGradient(pathBrush);
                        } else {
                            throw new System.InvalidOperationException(StringTable.GetString(1522899155));
                        }
                    }
                } else {
                    return ConvertTexture(textureBrush);
                }
            } else {
                return ConvertHatch(hatchBrush);
            }
        } else {
            return new SolidBrushHolder(DrawingTypeConverter.FromImagingColor(solidBrush.Color));
        }
    }

    /// <summary>
    /// Rebuilds the boundary by letting the brush's path accept a GraphicsPathBuilder visitor. A
    /// brush with colour stops becomes a PathMulticolorGradientBrush. Otherwise the centre and
    /// surround colours are converted one by one, and the factors, when present, become the Blend.
    /// The transform, wrap mode and centre point are then applied to whichever result was built.
    /// </summary>
    private static SelneNo.Brush ConvertPathGradient(PathGradientBrush2 brush) {
        GraphicsPathBuilder pathBuilder = new GraphicsPathBuilder();
        brush.BoundaryPath.Accept(pathBuilder);
        SelneNo.Brushes.PathGradientBrushBase result;
        if(brush.GetColorStops() != null) {
            result = new SelneNo.Brushes.PathMulticolorGradientBrush(pathBuilder.GetPath()) {
                InterpolationColors = ToColorBlend(brush, true)
            };
        } else {
            SelneNo.Color[] surroundColors = new SelneNo.Color[brush.SurroundColors.Length];

            for(int index = 0; index < surroundColors.Length; index++) {
                surroundColors[index] = DrawingTypeConverter.ToImagingColor(brush.SurroundColors[index]);
            }

            result = new SelneNo.Brushes.PathGradientBrush(pathBuilder.GetPath()) {
                CenterColor = DrawingTypeConverter.ToImagingColor(brush.CenterColor),
                SurroundColors = surroundColors
            };

            if(brush.GetFactors() != null) {
                ((SelneNo.Brushes.PathGradientBrush)result).Blend = new SelneNo.Blend { Factors = brush.GetFactors(), Positions = brush.GetPositions() };
            }
        }

        result.MultiplyTransform(DrawingTypeConverter.ToImagingMatrix(brush.GetTransform()));
        // The wrap mode crosses by numeric cast, so the two enumerations are matched by underlying
        // value.
        result.WrapMode = (SelneNo.WrapMode)brush.GetWrapMode();
        result.CenterPoint = new SelneNo.PointF(brush.CenterPoint.X, brush.CenterPoint.Y);
        return result;
    }

    /// <summary>
    /// A missing GraphicsPath becomes an empty GarmenixPath, so the constructor always gets a path.
    /// Focus scales, transform and wrap mode are copied for every subclass. After that, a plain
    /// path brush adds its blend and its centre and surround colours, a multicolour one adds its
    /// colour stops, and any other subclass adds neither.
    /// </summary>
    private static PathGradientBrush2 ConvertPathGradient(SelneNo.Brushes.PathGradientBrushBase brush) {
        SelneNo.Brushes.PathGradientBrushBase source = brush;
        PathGradientBrush2 result = null;
        if(source.GraphicsPath != null) {
            result = new PathGradientBrush2(GdiConversions.ToGarmenixPath(source.GraphicsPath), SelneNo.Extensions.PointExtensions.ToGdiPoint(brush.CenterPoint));
        } else {
            result = new PathGradientBrush2(new Aspose.Rendering.GarmenixPath(), SelneNo.Extensions.PointExtensions.ToGdiPoint(brush.CenterPoint));
        }

        result.FocusScales = SelneNo.Extensions.PointExtensions.ToGdiPoint(source.FocusScales);
        result.SetTransform(DrawingTypeConverter.FromImagingMatrix(source.Transform));
        result.SetWrapMode((System.Drawing.Drawing2D.WrapMode)source.WrapMode);
        if(brush is SelneNo.Brushes.PathGradientBrush) {
            SelneNo.Brushes.PathGradientBrush pathBrush = brush as SelneNo.Brushes.PathGradientBrush;
            // CopyBlend reads the blend's arrays directly, so this branch needs a non-null Blend.
            CopyBlend(pathBrush.Blend, result);
            result.CenterColor = GdiConversions.ToGdiColor(pathBrush.CenterColor);
            result.SurroundColors = GdiConversions.ToGdiColors(pathBrush.SurroundColors);
        } else if(brush is SelneNo.Brushes.PathMulticolorGradientBrush) {
            SelneNo.Brushes.PathMulticolorGradientBrush multicolorBrush = brush as SelneNo.Brushes.PathMulticolorGradientBrush;
            result.SetColorStops(ToColorStops(multicolorBrush.InterpolationColors));
        }

        return result;
    }

    /// <summary>
    /// Gives the target new factor and position arrays sized to the blend, then copies the values
    /// element by element into the arrays read back from the target. The source arrays themselves
    /// are never installed on the target.
    /// </summary>
    private static void CopyBlend(SelneNo.Blend blend, GradientBrush2 target) {
        target.SetFactors(new float[blend.Factors.Length]);
        target.SetPositions(new float[blend.Positions.Length]);
        System.Array.Copy(blend.Factors, target.GetFactors(), blend.Factors.Length);
        System.Array.Copy(blend.Positions, target.GetPositions(), blend.Positions.Length);
    }

    /// <summary>
    /// Chooses a constructor by what is left after rounding. If both the start and end points are
    /// non-empty, it uses the point form. Failing that, a non-empty rectangle uses the rectangle,
    /// angle and scalable flag, and otherwise the default constructor is used. Example: start (0,
    /// 0) and end (100, 0) skip the point form, because a point at the origin is empty, so the
    /// rectangle is used.
    /// </summary>
    private static SelneNo.Brush ConvertLinearGradient(LinearGradientBrush2 brush) {
        SelneNo.Brushes.LinearMulticolorGradientBrush result;
        System.Drawing.RectangleF rectangle = RoundRectangle(brush.GetRectangle());
        System.Drawing.PointF startPoint = RoundPoint(brush.GetStartPoint());
        System.Drawing.PointF endPoint = RoundPoint(brush.GetEndPoint());
        if(!startPoint.IsEmpty && !endPoint.IsEmpty) {
            result = new SelneNo.Brushes.LinearMulticolorGradientBrush(DrawingTypeConverter.ToImagingPoint(startPoint), DrawingTypeConverter.ToImagingPoint(endPoint));
        } else if (!rectangle.IsEmpty) {
            result = new SelneNo.Brushes.LinearMulticolorGradientBrush(DrawingTypeConverter.ToImagingRectangleF(rectangle), (float)brush.GetAngle(), brush.IsAngleScalable());
        } else {
            result = new SelneNo.Brushes.LinearMulticolorGradientBrush();
        }

        result.MultiplyTransform(DrawingTypeConverter.ToImagingMatrix(brush.GetTransform()));
        result.WrapMode = (SelneNo.WrapMode)brush.GetWrapMode();
        // Interpolation colours are set only when the source carries colour stops.
        if(brush.GetColorStops() != null) {
            result.InterpolationColors = ToColorBlend(brush, false);
        }

        return result;
    }

    /// <summary>
    /// For a plain linear brush, a zero width or height becomes 1, so a 10 by 0 rectangle is passed
    /// as 10 by 1. The colours, the blend when present, the transform, wrap mode, angle and
    /// scalable flag follow. A multicolour brush keeps its rectangle unchanged and takes its
    /// colours from the stops.
    /// </summary>
    private static LinearGradientBrush2 ConvertLinearGradient(SelneNo.Brushes.LinearGradientBrushBase brush) {
        SelneNo.Brushes.LinearGradientBrush linearBrush;
        LinearGradientBrush2 result;
        if(brush is SelneNo.Brushes.LinearGradientBrush) {
            linearBrush = brush as SelneNo.Brushes.LinearGradientBrush;
            SelneNo.Blend blend;
            System.Drawing.RectangleF rectangle = SelneNo.Extensions.RectangleExtensions.ToGdiRectangle(linearBrush.Rectangle);
            if(rectangle.Width == 0f) {
                rectangle.Width = 1f;
            }

            if(rectangle.Height == 0f) {
                rectangle.Height = 1f;
            }

            result = new LinearGradientBrush2(rectangle, DrawingTypeConverter.FromImagingColor(linearBrush.StartColor), DrawingTypeConverter.FromImagingColor(linearBrush.EndColor));
            blend = linearBrush.Blend;
            if(blend != null) {
                CopyBlend(blend, result);
            }

            result.SetTransform(DrawingTypeConverter.FromImagingMatrix(linearBrush.Transform));
            result.SetWrapMode((System.Drawing.Drawing2D.WrapMode)linearBrush.WrapMode);
            result.SetAngle((double)linearBrush.Angle);
            result.SetAngleScalable(linearBrush.IsAngleScalable);
            return result;
        } else if(brush is SelneNo.Brushes.LinearMulticolorGradientBrush) {
            SelneNo.Brushes.LinearMulticolorGradientBrush multicolorBrush = brush as SelneNo.Brushes.LinearMulticolorGradientBrush;
            // Both constructor colours are ArgbColor.ColorFF000000 here; the gradient colours are
            // supplied by SetColorStops below.
            LinearGradientBrush2 multicolorResult = new LinearGradientBrush2(SelneNo.Extensions.RectangleExtensions.ToGdiRectangle(multicolorBrush.Rectangle), ArgbColor.ColorFF000000, ArgbColor.ColorFF000000);
            multicolorResult.SetAngle((double)multicolorBrush.Angle);
            multicolorResult.SetAngleScalable(multicolorBrush.IsAngleScalable);
            multicolorResult.SetColorStops(ToColorStops(multicolorBrush.InterpolationColors));
            return multicolorResult;
        } else {
            return null;
        }
    }

    /// <summary>
    /// Pairs each colour with the position at the same index, so Positions must be at least as long
    /// as Colors or indexing throws.
    /// </summary>
    private static ColorStop[] ToColorStops(SelneNo.ColorBlend blend) {
        int count = blend.Colors.Length;
        ColorStop[] stops = new ColorStop[count];

        for(int index = 0; index < count; index++) {
            stops[index] = new ColorStop(DrawingTypeConverter.FromImagingColor(blend.Colors[index]), blend.Positions[index]);
        }

        return stops;
    }

    /// <summary>
    /// Copies the stops in order. Where the first position is not 0 it prepends position 0 with the
    /// first colour, and where the last is not 1 it appends position 1 with the last colour.
    /// Example: red at 0.25 and blue at 0.75 become positions {0, 0.25, 0.75, 1} with red, red,
    /// blue, blue. An empty stop array makes positions[0] throw ArgumentOutOfRangeException.
    /// </summary>
    private static SelneNo.ColorBlend ToColorBlend(GradientBrush2 brush, bool isPathGradient) {
        System.Collections.Generic.List<SelneNo.Color> colors = new System.Collections.Generic.List<SelneNo.Color>();
        System.Collections.Generic.List<float> positions = new System.Collections.Generic.List<float>();

        for(int index = 0; index < brush.GetColorStops().Length; index++) {
            colors.Add(DrawingTypeConverter.ToImagingColor(brush.GetColorStops()[index].GetColor()));
            positions.Add(brush.GetColorStops()[index].GetPosition());
        }

        if(positions[0] != 0f) {
            positions.Insert(0, 0f);
            colors.Insert(0, colors[0]);
        }

        if(positions[positions.Count - 1] != 1f) {
            positions.Add(1f);
            colors.Add(colors[colors.Count - 1]);
        }

        return new SelneNo.ColorBlend() {
            Colors = colors.ToArray(),
            Positions = positions.ToArray()
        };
    }

    /// <summary>
    /// Builds image attributes from the colour-remap pairs and the opacity value, then loads the
    /// image from the brush's stored bytes; DisposeStream hands the memory stream over to the load.
    /// The image rectangle is the brush bounds, or the whole image when the bounds are empty.
    /// </summary>
    private static SelneNo.Brush ConvertTexture(ImageTextureBrush texture) {
        SelneNo.ImageAttributes attributes = new SelneNo.ImageAttributes();
        ApplyColorRemap(texture, attributes);
        ApplyOpacity(texture, attributes);
        System.IO.MemoryStream imageStream = new System.IO.MemoryStream(texture.GetImageData());
        SelneNo.LoadOptions loadOptions = new SelneNo.LoadOptions();
        loadOptions.SetInternalLoad(true);
        loadOptions.DisposeStream = true;
        SelneNo.Image image = SelneNo.Image.Load(imageStream, loadOptions);
        SelneNo.RectangleF rectangle = GetTextureRectangle(texture, image);
        return new SelneNo.Brushes.TextureBrush(image, rectangle, attributes) {
            Transform = DrawingTypeConverter.ToImagingMatrix(texture.GetTransform()),
            WrapMode = (SelneNo.WrapMode)texture.GetWrapMode()
        };
    }

    /// <summary>
    /// Serialises the image to bytes with Save, then rebuilds the texture from those bytes with the
    /// wrap mode, the image rectangle as bounds, and the transform.
    /// </summary>
    private static ImageTextureBrush ConvertTexture(SelneNo.Brushes.TextureBrush brush) {
        byte[] imageData;
        using(System.IO.MemoryStream stream = new System.IO.MemoryStream()) {
            brush.Image.Save(stream);
            imageData = stream.ToArray();
        }

        ImageTextureBrush result = new ImageTextureBrush(imageData, (System.Drawing.Drawing2D.WrapMode)brush.WrapMode);
        result.SetBounds(SelneNo.Extensions.RectangleExtensions.ToGdiRectangle(brush.ImageRectangle));
        result.SetTransform(DrawingTypeConverter.FromImagingMatrix(brush.Transform));
        SelneNo.Extensions.ImageAttributesExtensions.ToGdiImageAttributes(brush.ImageAttributes);
        return result;
    }

    /// <summary>
    /// The colour array holds old and new colours in alternating slots, so n entries give n / 2
    /// maps and an odd last entry is dropped: five colours yield two maps. A null array leaves the
    /// attributes without a remap table.
    /// </summary>
    private static void ApplyColorRemap(ImageTextureBrush texture, SelneNo.ImageAttributes attributes) {
        if(texture.GetColors() == null) {
            return;
        }

        SelneNo.ColorMap[] colorMaps = new SelneNo.ColorMap[texture.GetColors().Length / 2];

        for(int index = 0; index < colorMaps.Length; index++) {
            SelneNo.ColorMap colorMap = new SelneNo.ColorMap();
            colorMap.OldColor = DrawingTypeConverter.ToImagingColor(texture.GetColors()[index * 2]);
            colorMap.NewColor = DrawingTypeConverter.ToImagingColor(texture.GetColors()[index * 2 + 1]);
            colorMaps[index] = colorMap;
        }

        attributes.SetRemapTable(colorMaps);
    }

    /// <summary>
    /// float.MinValue means no value and leaves the attributes untouched. Any other value goes into
    /// row 3, column 3 of a new ColorMatrix that applies to bitmaps only.
    /// </summary>
    private static void ApplyOpacity(ImageTextureBrush texture, SelneNo.ImageAttributes attributes) {
        if(texture.GetMaxDimension() == float.MinValue) {
            return;
        }

        SelneNo.ColorMatrix matrix = new SelneNo.ColorMatrix();
        matrix[3, 3] = texture.GetMaxDimension();
        attributes.SetColorMatrix(matrix, SelneNo.ColorMatrixFlag.Default, SelneNo.ColorAdjustType.Bitmap);
    }

    /// <summary>
    /// Empty bounds fall back to the full image at the origin; a 64 by 32 image gives (0, 0, 64,
    /// 32).
    /// </summary>
    private static SelneNo.RectangleF GetTextureRectangle(ImageTextureBrush texture, SelneNo.Image image) {
        if(!(DrawingTypeConverter.ToImagingRectangleF(texture.GetBounds()) == SelneNo.RectangleF.Empty)) {
            return DrawingTypeConverter.ToImagingRectangleF(texture.GetBounds());
        } else {
            return new SelneNo.RectangleF(0f, 0f, (float)image.Width, (float)image.Height);
        }
    }

    /// <summary>
    /// The hatch style crosses by numeric cast, and the foreground and background colours are
    /// converted from the brush's stored colours.
    /// </summary>
    private static SelneNo.Brush ConvertHatch(HatchBrush2 brush) {
        return new SelneNo.Brushes.HatchBrush() {
            HatchStyle = (SelneNo.HatchStyle)brush.GetHatchStyle(),
            ForegroundColor = DrawingTypeConverter.ToImagingColor(brush.GetForeBrush()),
            BackgroundColor = DrawingTypeConverter.ToImagingColor(brush.GetBackBrush())
        };
    }

    private static HatchBrush2 ConvertHatch(SelneNo.Brushes.HatchBrush brush) {
        return new HatchBrush2((System.Drawing.Drawing2D.HatchStyle)brush.HatchStyle, DrawingTypeConverter.FromImagingColor(brush.ForegroundColor), DrawingTypeConverter.FromImagingColor(brush.BackgroundColor));
    }

    private static SelneNo.Brush ConvertSolid(SolidBrushHolder brush) {
        return new SelneNo.Brushes.SolidBrush(DrawingTypeConverter.ToImagingColor(brush.GetBrush()));
    }
}
