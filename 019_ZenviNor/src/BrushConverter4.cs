/// <summary>
/// Turns a brush record into a drawable Brush3 by switching on the brush type from GetSecondary and
/// casting GetPrimary to the holder type for that kind. Integer colour values become ArgbColor3
/// instances. Both gradient branches read an optional style block that supplies a transform and
/// either colour stops, built by BuildColorStops, or parallel offset and scale arrays.
/// GetBrushColorValue reads a single colour from the same kinds of record without building a brush.
/// </summary>
internal static class BrushConverter4 {
    public static Brush3 ToBrush(this SlotHolder record) {
        Brush3 brush = null;
        // Each case casts GetPrimary to its own holder type, so a record whose payload does not
        // match its declared brush type fails with InvalidCastException.
        switch (record.GetSecondary()) {
        case BrushType.BrushTypeSolidColor:
            brush = new SolidFill(new ArgbColor3(((SequenceIndexHolder)(object)record.GetPrimary()).GetCurrentIndex()));
            break;
        case BrushType.BrushTypeHatchFill:
            PairedIntHolder hatch = (PairedIntHolder)(object)record.GetPrimary();
            // The hatch options become the hatch style; GetSecondCount supplies the first colour
            // argument and GetFirstCount the second.
            brush = new HatchEntityAdapter((HatchStyle2)hatch.GetOptions(), new ArgbColor3(hatch.GetSecondCount()), new ArgbColor3(hatch.GetFirstCount()));
            break;
        case BrushType.BrushTypeTextureFill:
            LinkState texture = (LinkState)(object)record.GetPrimary();
            // Only bitmap image data produces a texture brush; any other image data type returns a
            // null brush from this case.
            if (texture.GetFilter().chdl().edzs() == ImageDataType.ImageDataTypeBitmap) {
                TextStyle5 bitmapData = (TextStyle5)(object)texture.GetFilter().chdl().edzq();
                byte[] imageBytes = null;
                // Bytes are taken only for compressed bitmap data; for any other bitmap data type,
                // TextureData receives null bytes.
                switch (bitmapData.GetEndIndex()) {
                case BitmapDataType2.BitmapDataTypeCompressed:
                    imageBytes = ((BinaryPayload5)(object)bitmapData.GetFont()).GetData();
                    break;
                }
                brush = new TextureData(imageBytes, (WrapMode2)texture.GetTarget());
            } else {
                brush = null;
            }
            break;
        case BrushType.BrushTypePathGradient:
            {
                ShapeRecord4 gradient = (ShapeRecord4)(object)record.GetPrimary();
                ShapeGroup boundary = null;
                // The boundary comes either from a stored path converted by onv.ConvertPath, or
                // from polygon points smoothed through BuildBezierSegments (arguments true and
                // 0.5). Any other extents type makes the whole method return null rather than an
                // incomplete gradient.
                if ((object)gradient.Extents() is ValueHolder6) {
                    boundary = onv.ConvertPath(((ValueHolder6)(object)gradient.Extents()).GetValue());
                } else if ((object)gradient.Extents() is PolygonShape2) {
                    boundary = new ShapeGroup();
                    boundary.AddChild(PathGeometry3.FromOpenPoints(Vector3D2.FromPointFArray(BezierSpline.BuildBezierSegments(PointExtensions.ToVectorArray(((PolygonShape2)(object)gradient.Extents()).GetPoints()), true, 0.5f))));
                } else {
                    return null;
                }
                ArgbColor3[] surroundColors = null;
                int[] colorValues = gradient.Vertices();
                switch (true) {
                // Surround colours are built one to one from the vertex colour ints; a null or
                // empty array leaves them null, and that null is passed to the fill.
                case var tempF1 when colorValues != null && colorValues.Length != 0:
                    surroundColors = new ArgbColor3[colorValues.Length];
                    for (int index = 0; index < colorValues.Length; index++) {
                        surroundColors[index] = new ArgbColor3(colorValues[index]);
                    }
                    break;
                }
                Transform2 transform = null;
                UnitScaleInfo[] colorStops = null;
                float[] scales = null;
                float[] offsets = null;
                switch (true) {
                // The style block is optional. When its blend is a PixelBuffer7 it becomes colour
                // stops; otherwise a SampleBuffer7 supplies offsets (GetSamples) and scales
                // (GetValues). So at most one of the two blend forms is set, and the others stay
                // null.
                case var tempF2 when gradient.Style() != null:
                    if (gradient.Style().dvhw() != null) {
                        transform = ZgeExtensions.ToBounds(gradient.Style().dvhw());
                    }
                    PixelBuffer7 pixelBlend = gradient.Style().dvhy() as PixelBuffer7;
                    switch (true) {
                    case var tempF3 when pixelBlend != null:
                        colorStops = BuildColorStops(pixelBlend);
                        break;
                    default:
                        SampleBuffer7 sampleBlend = gradient.Style().dvhy() as SampleBuffer7;
                        switch (true) {
                        case var tempF4 when sampleBlend != null:
                            offsets = sampleBlend.GetSamples();
                            scales = sampleBlend.GetValues();
                            break;
                        }
                        break;
                    }
                    break;
                }
                // The centre point comes from Anchor, the centre colour from Rank, and the wrap
                // mode from Outline.
                PathGradientFill pathFill = new PathGradientFill(boundary, PointExtensions.ToVector(gradient.Anchor()));
                pathFill.SetCenterColor(new ArgbColor3(gradient.Rank()));
                pathFill.SetOwner((WrapMode2)gradient.Outline());
                pathFill.SetSurroundColors(surroundColors);
                pathFill.SetSegments(colorStops);
                pathFill.SetScales(scales);
                pathFill.SetOffsets(offsets);
                PathGradientFill result = pathFill;
                // The style transform is combined into the brush's own transform only when one was
                // present; otherwise the brush keeps its default transform.
                if (transform != (Transform2)null) {
                    result.GetTransform().ayoh(transform);
                }
                brush = result;
                break;
            }
        case BrushType.BrushTypeLinearGradient:
            {
                ElementLayout layout = (ElementLayout)(object)record.GetPrimary();
                Transform2 transform = null;
                UnitScaleInfo[] colorStops = null;
                float[] scales = null;
                float[] offsets = null;
                switch (true) {
                case var tempF5 when layout.GetLayout() != null:
                    // Same optional-style rules as the path gradient: the transform comes from
                    // duwk, the colour stops from duwo, and duwq is the sample-buffer fallback.
                    transform = layout.GetLayout().duwk() == null ? null : ZgeExtensions.ToBounds(layout.GetLayout().duwk());
                    switch (true) {
                    case var tempF7 when (object)layout.GetLayout().duwo() != null:
                        colorStops = BuildColorStops(layout.GetLayout().duwo());
                        break;
                    default:
                        SampleBuffer7 sampleBlend = layout.GetLayout().duwq();
                        switch (true) {
                        case var tempF8 when sampleBlend != null:
                            offsets = sampleBlend.GetSamples();
                            scales = sampleBlend.GetValues();
                            break;
                        }
                        break;
                    }
                    break;
                }
                // The bounds are converted to the internal rectangle type, the two end colours
                // come from GetIndex and GetZOrder, and the wrap mode comes from GetContent.
                LinearGradientFill linearFill = new LinearGradientFill(GeometryConverter3.ToInternal(layout.GetBounds()), new ArgbColor3(layout.GetIndex()), new ArgbColor3(layout.GetZOrder()));
                linearFill.SetOwner((WrapMode2)layout.GetContent());
                linearFill.SetSegments(colorStops);
                linearFill.SetScales(scales);
                linearFill.SetOffsets(offsets);
                LinearGradientFill result = linearFill;
                if (transform != (Transform2)null) {
                    result.GetTransform().ayoh(transform);
                }
                brush = result;
                break;
            }
        default:
            // Brush types outside the five handled kinds are rejected rather than mapped to a
            // default brush.
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923688461));
        }
        return brush;
    }
    /// <summary>
    /// Returns the one colour int that describes a solid or hatch brush; for hatch this is
    /// GetSecondCount, the same value ToBrush passes as the first hatch colour. Texture and
    /// gradient types have no single colour and return 0.
    /// </summary>
    public static int GetBrushColorValue(SlotHolder record) {
        int colorValue = 0;
        switch (record.GetSecondary()) {
        case BrushType.BrushTypeSolidColor:
            colorValue = ((SequenceIndexHolder)(object)record.GetPrimary()).GetCurrentIndex();
            break;
        case BrushType.BrushTypeHatchFill:
            colorValue = ((PairedIntHolder)(object)record.GetPrimary()).GetSecondCount();
            break;
        case BrushType.BrushTypeTextureFill:
        case BrushType.BrushTypePathGradient:
        case BrushType.BrushTypeLinearGradient:
            break;
        default:
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923688456));
        }
        return colorValue;
    }
    private static UnitScaleInfo[] BuildColorStops(PixelBuffer7 buffer) {
        // The stop count follows GetValues, and GetPixels is read at the same indices, so the
        // pixel array must be at least as long. For example, values [0, 1] with pixels [p0, p1]
        // give two stops, (p0 at 0) and (p1 at 1).
        UnitScaleInfo[] colorStops = new UnitScaleInfo[buffer.GetValues().Length];
        for (int index = 0; index < colorStops.Length; index++) {
            colorStops[index] = new UnitScaleInfo(new ArgbColor3(buffer.GetPixels()[index]), buffer.GetValues()[index]);
        }
        return colorStops;
    }
}
