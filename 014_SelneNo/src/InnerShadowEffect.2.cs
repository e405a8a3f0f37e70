/// <summary>
/// Reads an inner-shadow effect descriptor into fields, renders the shadow for a tile of pixels,
/// and writes changed fields back to the same descriptor. The constructor parses the descriptor
/// once, and Flush copies fields back by key. RenderTileAsync takes its settings from the
/// inner-shadow effect found on the passed layer, not from this instance. It builds a shifted,
/// choked, blurred and contoured mask, scales its alpha by the layer's, and RenderTile blends the
/// result into the tile.
/// </summary>
[Label]
internal sealed class InnerShadowEffect : IBitmapRenderer {
    private readonly NamedGroupRecord descriptor;

    /// <summary>
    /// Blend mode, read and written through GetQuality and SetQuality.
    /// </summary>
    private BlendMode blendMode;

    private SelneNo.Color highlightColor;

    private SelneNo.Color shadowColor;

    private byte opacity;

    private int angle;

    private bool useGlobalLight;

    private int distance;

    private int spread;

    private int size;

    private bool antiAlias;

    private int noise;

    private bool interpolate;

    private bool smooth;

    /// <summary>
    /// Starts true. ReadDescriptor and Flush tie it to the flag key that CreateDefaultGroup puts
    /// first.
    /// </summary>
    private bool useAntialias = true;

    /// <summary>
    /// Starts as 256 zero bytes. ReadDescriptor replaces it with a table built from a contour curve
    /// when the descriptor has one.
    /// </summary>
    private byte[] contourTable = new byte[256];

    public InnerShadowEffect(WmfObjectBase record) {
        // A record that is not a NamedGroupRecord throws InvalidCastException here.
        descriptor = (NamedGroupRecord)record;
        // Values outside the angle, spread or noise ranges make construction throw.
        ReadDescriptor(descriptor);
    }

    internal static readonly double[,] CubicBasisMatrix = new double[,] { { -0.5, 1.5, -1.5, 0.5 }, { 1d, -2.5, 2d, -0.5 }, { -0.5, 0d, 0.5, 0d }, { 0d, 1d, 0d, 0d } };

    public bool GetUseAntialias() {
        return useAntialias;
    }

    public void SetUseAntialias(bool value) {
        useAntialias = value;
    }

    public BlendMode GetQuality() {
        return blendMode;
    }

    public void SetQuality(BlendMode value) {
        blendMode = value;
    }

    public SelneNo.Color GetHighlightColor() {
        return highlightColor;
    }

    public void SetHighlightColor(SelneNo.Color value) {
        highlightColor = value;
    }

    public SelneNo.Color GetShadowColor() {
        return shadowColor;
    }

    public void SetShadowColor(SelneNo.Color value) {
        shadowColor = value;
    }

    public byte GetOpacity() {
        return opacity;
    }

    public void SetOpacity(byte value) {
        opacity = value;
    }

    public bool GetInterpolate() {
        return interpolate;
    }

    public void SetInterpolate(bool value) {
        interpolate = value;
    }

    public bool GetSmooth() {
        return smooth;
    }

    public void SetSmooth(bool value) {
        smooth = value;
    }

    public int GetAngle() {
        return angle;
    }

    public void SetAngle(int value) {
        // Allowed range is -179 to 180; anything else throws PsdFormatException2.
        if (value < -179 || value > 180) {
            throw new PsdFormatException2(StringTable.GetString(1522721538));
        }
        angle = value;
    }

    public bool GetUseGlobalLight() {
        return useGlobalLight;
    }

    public void SetUseGlobalLight(bool value) {
        useGlobalLight = value;
    }

    public int GetDistance() {
        return distance;
    }

    public void SetDistance(int value) {
        distance = value;
    }

    public int GetSpread() {
        return spread;
    }

    public void SetSpread(int value) {
        // 0 to 100 inclusive, the same range SetNoise enforces.
        if (value < 0 || value > 100) {
            throw new PsdFormatException2(StringTable.GetString(1522721732));
        }
        spread = value;
    }

    public int GetSize() {
        return size;
    }

    public void SetSize(int value) {
        size = value;
    }

    public byte[] GetContourTable() {
        return contourTable;
    }

    public void SetContourTable(byte[] value) {
        contourTable = value;
    }

    public bool GetAntiAlias() {
        return antiAlias;
    }

    public void SetAntiAlias(bool value) {
        antiAlias = value;
    }

    public int GetNoise() {
        return noise;
    }

    public void SetNoise(int value) {
        if (value < 0 || value > 100) {
            throw new PsdFormatException2(StringTable.GetString(1522725595));
        }
        noise = value;
    }

    public LayerEffect GetTag() {
        return LayerEffect.InnerShadow;
    }

    public Pair2<int[], SelneNo.Rectangle> RenderTile(int[] pixels, PsdLayer2 layer, SelneNo.Rectangle bounds, SelneNo.Point start, SelneNo.Point end, PsdLayer psdLayer) {
        Pair2<int[], SelneNo.Rectangle> result = RenderTileAsync(pixels, layer, bounds, start, end, psdLayer);
        // Blends the shadow into the tile with the blend mode and opacity, then copies only the
        // shadow's rectangle back out with its bounds. When RenderTileAsync returned early, that
        // pair is the tile itself with its bounds.
        PixelBlender2.BlendWithMask(pixels, bounds, result.GetFirst(), result.GetSecond(), GetQuality(), GetOpacity());
        result = new Pair2<int[], SelneNo.Rectangle>(PixelBlender2.CopySubRegion(pixels, bounds, result.GetSecond()), result.GetSecond());
        return result;
    }

    public Pair2<int[], SelneNo.Rectangle> RenderTileAsync(int[] pixels, PsdLayer2 layer, SelneNo.Rectangle bounds, SelneNo.Point start, SelneNo.Point end, PsdLayer psdLayer) {
        // The layer's own inner-shadow effect supplies every setting below; a layer without one
        // throws PsdImageException.
        InnerShadowEffect effect = layer.FindEffect(LayerEffect.InnerShadow) as InnerShadowEffect;
        if (effect == null) {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringTable.GetString(1522721664));
        }
        int i, effectSize;
        int[] shadowPixels;
        BitmapBuffer shadowBuffer, resultBuffer;
        BitmapBuffer layerBuffer = new BitmapBuffer();
        shadowBuffer = new BitmapBuffer();
        resultBuffer = new BitmapBuffer();
        int index;
        int[] layerPixels;
        int lightAngle;
        // With global light on, the angle comes from the layer's container, which is cast to
        // PsdImage2.
        if (effect.GetUseGlobalLight()) {
            lightAngle = ((PsdImage2)psdLayer.Container).GetRotationAngle();
        } else {
            lightAngle = effect.GetAngle();
        }
        int bufferWidth, bufferHeight;
        uint[] fillPixels;
        int chokeSize, offsetX, offsetY;
        SelneNo.Rectangle area;
        int blurSize;
        // Splits distance into a pixel shift along the light angle, rounding with +0.5 and
        // truncation. Distance 3 at 90° gives shiftX 0 and shiftY 3. At 120°, cos is -0.5, so -1.5
        // + 0.5 truncates to -1 and shiftX becomes 1, while 2.598 + 0.5 gives shiftY 3.
        int shiftX = -(int)(effect.GetDistance() * System.Math.Cos(3.141592653589793 * (lightAngle / 180d)) + 0.5);
        int shiftY = (int)(effect.GetDistance() * System.Math.Sin(3.141592653589793 * (lightAngle / 180d)) + 0.5);
        effectSize = effect.GetSize();
        // The buffer gets size plus the shift as its left and top margin, and size on the right
        // and bottom. With size 7, distance 3 and angle 90, the offsets are (7, 10) and the buffer
        // is width + 14 by height + 17.
        offsetX = effectSize + shiftX;
        offsetY = effectSize + shiftY;
        bufferWidth = psdLayer.Width + effectSize + offsetX;
        bufferHeight = psdLayer.Height + effectSize + offsetY;
        ConfigureShadowChannel(effect, layer, bufferWidth, bufferHeight);
        fillPixels = new uint[bufferWidth * bufferHeight];
        // The whole shadow buffer starts as the highlight color.
        int fillColor = effect.GetHighlightColor().ToArgb();
        for (index = 0; index < fillPixels.Length; index++) {
            fillPixels[index] = (uint)fillColor;
        }
        layerBuffer.SetWidth(psdLayer.Width);
        layerBuffer.SetHeight(psdLayer.Height);
        // Only the part of the layer inside the tile is processed; if they do not overlap, the
        // tile is returned unchanged.
        area = SelneNo.Rectangle.Intersect(new SelneNo.Rectangle(psdLayer.GetLeft(), psdLayer.GetTop(), psdLayer.Width, psdLayer.Height), bounds);
        if (area.IsEmpty) {
            return new Pair2<int[], SelneNo.Rectangle>(pixels, bounds);
        }
        layerPixels = new int[psdLayer.Width * psdLayer.Height];
        PixelBlender2.CopyRectangle(layerPixels, area, pixels, bounds);
        // The cast through object lets the buffer use the int array as uint[] without a copy,
        // because the runtime accepts int[] where uint[] is expected. resultBuffer wraps
        // shadowPixels the same way, which is why shadowPixels is read after ExtractRegion.
        layerBuffer.SetPixelData((uint[])(object)layerPixels);
        shadowPixels = new int[psdLayer.Width * psdLayer.Height];
        resultBuffer.SetWidth(psdLayer.Width);
        resultBuffer.SetHeight(psdLayer.Height);
        resultBuffer.SetPixelData((uint[])(object)shadowPixels);
        shadowBuffer.SetWidth(bufferWidth);
        shadowBuffer.SetHeight(bufferHeight);
        shadowBuffer.SetPixelData(fillPixels);
        // Fills the result with the highlight color, cuts it to the layer's alpha, then draws that
        // silhouette into the shadow buffer at the offsets.
        PsdEntryFactory.FillWithColor(ref resultBuffer, effect.GetHighlightColor());
        PsdEntryFactory.ApplyAlphaMask(ref resultBuffer, layerBuffer);
        PsdEntryFactory.DrawShifted(ref shadowBuffer, resultBuffer, offsetX, offsetY, GetHighlightColor());
        // Spread is the percentage of size spent on a hard choke, rounded to the nearest pixel.
        // Size 7 with spread 50 gives (350 + 50) / 100 = 4 choke and 3 blur; spread 0 gives only a
        // 7-pixel blur.
        chokeSize = (effect.GetSpread() * effect.GetSize() + 50) / 100;
        blurSize = effect.GetSize() - chokeSize;
        if (chokeSize != 0) {
            // The choke is a blur followed by ApplyThreshold; the remaining size is applied as a
            // plain blur.
            PsdEntryFactory.Blur(ref shadowBuffer, chokeSize);
            PsdEntryFactory.ApplyThreshold(ref shadowBuffer, true);
        }
        if (blurSize != 0) {
            PsdEntryFactory.Blur(ref shadowBuffer, blurSize);
        }
        // The contour is applied after both blurs, and noise only when it is above 0.
        PsdEntryFactory.ApplyContour(ref shadowBuffer, effect.GetContourTable(), effect.GetAntiAlias(), true);
        if (effect.GetNoise() > 0) {
            // The noise origin adds the layer's left and top to slot 7's X-offset and width
            // entries, which ConfigureShadowChannel set to 0.
            PsdEntryFactory.ApplyNoise(ref shadowBuffer, effect.GetNoise(), layer.GetChannelOffsetsX()[7] + psdLayer.GetLeft(), layer.GetChannelWidths()[7] + psdLayer.GetTop(), layer);
        }
        // Brings the shadow back to layer size, using (size, size) as the window's offset into the
        // shadow buffer.
        PsdEntryFactory.ExtractRegion(resultBuffer, shadowBuffer, effectSize, effectSize);
        // The shadow pixels are also kept on the layer, in slot 7 of its row-length array.
        layer.GetChannelRowLengths()[7] = shadowPixels;
        int shadowAlpha, alpha;
        // Scales each shadow alpha by the layer's own alpha and keeps the RGB, so the shadow shows
        // only where the layer does. For example, 128 × 255 / 255 = 128 and 128 × 128 / 255 = 64.
        for (i = 0; i < layerPixels.Length; i++) {
            int layerAlpha = layerPixels[i] >> 24 & 255;
            shadowAlpha = shadowPixels[i] >> 24 & 255;
            alpha = layerAlpha * shadowAlpha / 255;
            shadowPixels[i] = shadowPixels[i] & 16777215 | alpha << 24;
        }
        return new Pair2<int[], SelneNo.Rectangle>(shadowPixels, area);
    }

    /// <summary>
    /// Writes the current fields into the descriptor children matched by key text. Children whose
    /// key is null are skipped, and unmatched keys are left alone.
    /// </summary>
    public void Flush() {
        string key;
        foreach (WmfObjectBase child in descriptor.GetChildren()) {
            key = child.GetHandler().GetText();
            if (key == null) {
                continue;
            }
            // Each key mirrors a branch of ReadDescriptor, so values changed through setters reach
            // the descriptor. Opacity goes back as a percentage, so 255 becomes 100.
            if (key == StringTable.GetString(1522722028)) {
                ((FillStyleRecord)child).SetFlag(useAntialias);
            } else if (key == StringTable.GetString(1522721939)) {
                ((NumberProperty)child).SetValue(GetAngle());
            } else if (key == StringTable.GetString(1522721924)) {
                ((NumberProperty)child).SetValue(GetDistance());
            } else if (key == StringTable.GetString(1522721929)) {
                ((NumberProperty)child).SetValue(GetSpread());
            } else if (key == StringTable.GetString(1522727203)) {
                // The color group's first three children receive the highlight color's R, G and B.
                NamedGroupRecord color = (NamedGroupRecord)child;
                ((EmfPlusDoubleRecord)color.GetChildren()[0]).SetWeight(highlightColor.R);
                ((EmfPlusDoubleRecord)color.GetChildren()[1]).SetWeight(highlightColor.G);
                ((EmfPlusDoubleRecord)color.GetChildren()[2]).SetWeight(highlightColor.B);
            } else if (key == StringTable.GetString(1522722674)) {
                ((NumberProperty)child).SetValue(GetSize());
            } else if (key == StringTable.GetString(1522722663)) {
                ((NumberProperty)child).SetValue(GetNoise());
            } else if (key == StringTable.GetString(1522714686)) {
                ((FillStyleRecord)child).SetFlag(GetAntiAlias());
            } else if (key == StringTable.GetString(1522721966)) {
                ((FillStyleRecord)child).SetFlag(GetUseGlobalLight());
            } else if (key == StringTable.GetString(1522721968)) {
                ((DualChildRecord)child).SetRightChild(new PrefixedValue(PsdDescriptorWriter.GetBlendModeName(GetQuality())));
            } else if (key == StringTable.GetString(1522722190)) {
                ((NumberProperty)child).SetValue(opacity / 255d * 100d);
            } else if (key == StringTable.GetString(1522722630)) {
                // This is the same key ReadDescriptor rejects. Throwing here leaves children
                // visited earlier already updated.
                throw new System.NotSupportedException();
            }
        }
    }

    /// <summary>
    /// Builds a fresh descriptor of 14 children in this order: three flags set true, Normal blend
    /// mode, black RGB, 100 percent opacity and global light on. Then come angle 90, distance 3,
    /// spread 0, size 7, noise 0 percent, anti-alias off and a default contour.
    /// </summary>
    internal static NamedGroupRecord CreateDefaultGroup() {
        WmfObjectBase[] items = new WmfObjectBase[14];
        FillStyleRecord enabledFlag = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522722028)));
        enabledFlag.SetFlag(true);
        items[0] = enabledFlag;
        FillStyleRecord interpolateFlag = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522722001)));
        interpolateFlag.SetFlag(true);
        items[1] = interpolateFlag;
        FillStyleRecord smoothFlag = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522721991)));
        smoothFlag.SetFlag(true);
        items[2] = smoothFlag;
        items[3] = new DualChildRecord(new PrefixedValue(StringTable.GetString(1522721968)), new PrefixedValue(StringTable.GetString(1522721957)), new PrefixedValue(PsdDescriptorWriter.GetBlendModeName(BlendMode.Normal)));
        items[4] = PsdDescriptorWriter.CreateRgbRecord(0, 0, 0);
        NumberProperty opacityValue = new NumberProperty(new PrefixedValue(StringTable.GetString(1522722190)));
        opacityValue.SetUnit(LengthUnit.Percent);
        opacityValue.SetValue(100d);
        items[5] = opacityValue;
        FillStyleRecord globalLightFlag = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522721966)));
        globalLightFlag.SetFlag(true);
        items[6] = globalLightFlag;
        NumberProperty angleValue = new NumberProperty(new PrefixedValue(StringTable.GetString(1522721939)));
        angleValue.SetUnit(LengthUnit.Angle);
        angleValue.SetValue(90d);
        items[7] = angleValue;
        NumberProperty distanceValue = new NumberProperty(new PrefixedValue(StringTable.GetString(1522721924)));
        distanceValue.SetUnit(LengthUnit.Pixels);
        distanceValue.SetValue(3d);
        items[8] = distanceValue;
        NumberProperty spreadValue = new NumberProperty(new PrefixedValue(StringTable.GetString(1522721929)));
        spreadValue.SetUnit(LengthUnit.Pixels);
        spreadValue.SetValue(0d);
        items[9] = spreadValue;
        NumberProperty sizeValue = new NumberProperty(new PrefixedValue(StringTable.GetString(1522722674)));
        sizeValue.SetUnit(LengthUnit.Pixels);
        sizeValue.SetValue(7d);
        items[10] = sizeValue;
        NumberProperty noiseValue = new NumberProperty(new PrefixedValue(StringTable.GetString(1522722663)));
        noiseValue.SetUnit(LengthUnit.Percent);
        noiseValue.SetValue(0d);
        items[11] = noiseValue;
        FillStyleRecord antiAliasFlag = new FillStyleRecord(new PrefixedValue(StringTable.GetString(1522714686)));
        antiAliasFlag.SetFlag(false);
        items[12] = antiAliasFlag;
        items[13] = PsdEntryFactory.CreateDefaultContour(StringTable.GetString(1522722181));
        return new NamedGroupRecord(new PrefixedValue(StringTable.GetString(1522722653)), PrefixedValue.CreateEmpty(), string.Empty, items);
    }

    /// <summary>
    /// Fills slot 7 of the layer's per-channel arrays: 0 goes into the X-offset and width arrays,
    /// width into the Y-offset and depth arrays, and height into the height and compression arrays.
    /// The blend mode and opacity follow. It runs before the noise step, which reads slot 7's
    /// X-offset and width.
    /// </summary>
    private void ConfigureShadowChannel(InnerShadowEffect effect, PsdLayer2 layer, int width, int height) {
        int channel = 7;
        layer.GetChannelOffsetsX()[channel] = 0;
        layer.GetChannelWidths()[channel] = 0;
        layer.GetChannelOffsetsY()[channel] = layer.GetChannelOffsetsX()[channel] + width;
        layer.GetChannelHeights()[channel] = layer.GetChannelWidths()[channel] + height;
        layer.GetChannelDepths()[channel] = width;
        layer.GetChannelCompression()[channel] = height;
        layer.GetChannelBounds()[channel] = effect.GetQuality();
        layer.GetChannelAlphas()[channel] = effect.GetOpacity();
    }

    /// <summary>
    /// Sets fields from each child of the group by matching its key text, and keys with no branch
    /// are ignored. A contour child is turned into the 256-entry contour table.
    /// </summary>
    private void ReadDescriptor(NamedGroupRecord group) {
        WmfObjectBase child;
        int pointIndex, itemIndex;
        WmfObjectBase field;
        int childIndex, fieldIndex;
        WmfObjectBase[] contourItems;
        byte[] inputs, outputs, corners;
        int pointCount;
        ChildContainerRecord curve;
        for (childIndex = 0; childIndex < group.GetChildren().Length; childIndex++) {
            child = group.GetChildren()[childIndex];
            NamedGroupRecord point;
            WmfObjectBase[] pointFields;
            // The first two key tests and the chain below are separate if statements, so every
            // child is checked by both.
            if (child.GetHandler().GetText().Equals(StringTable.GetString(1522721968))) {
                DualChildRecord mode = (DualChildRecord)child;
                SetQuality(PsdDescriptorWriter.GetBlendModeKey(mode));
            } else if (child.GetHandler().GetText().Equals(StringTable.GetString(1522722001))) {
                FillStyleRecord interpolateFlag = (FillStyleRecord)child;
                SetInterpolate(interpolateFlag.GetFlag());
            }
            if (child.GetHandler().GetText().Equals(StringTable.GetString(1522721991))) {
                FillStyleRecord smoothFlag = (FillStyleRecord)child;
                SetSmooth(smoothFlag.GetFlag());
            } else if (child.GetHandler().GetText().Equals(StringTable.GetString(1522727203))) {
                NamedGroupRecord color = (NamedGroupRecord)child;
                SetHighlightColor(PsdDescriptorWriter.ParseColor(color));
            } else if (child.GetHandler().GetText().Equals(StringTable.GetString(1522722190))) {
                NumberProperty opacityValue = (NumberProperty)child;
                // Converts a percentage to 0–255 with rounding: 100 gives 255.5, truncated to 255,
                // and 50 gives 128.
                SetOpacity((byte)(opacityValue.GetValue() * 2.55 + 0.5));
            } else if (child.GetHandler().GetText().Equals(StringTable.GetString(1522721939))) {
                NumberProperty angleValue = (NumberProperty)child;
                // Angle, spread and noise go through validating setters, so an out-of-range value
                // throws here. Distance and size are taken unchecked, and all five values are
                // truncated to int.
                SetAngle((int)angleValue.GetValue());
            } else if (child.GetHandler().GetText().Equals(StringTable.GetString(1522721924))) {
                NumberProperty distanceValue = (NumberProperty)child;
                SetDistance((int)distanceValue.GetValue());
            } else if (child.GetHandler().GetText().Equals(StringTable.GetString(1522721929))) {
                NumberProperty spreadValue = (NumberProperty)child;
                SetSpread((int)spreadValue.GetValue());
            } else if (child.GetHandler().GetText().Equals(StringTable.GetString(1522722674))) {
                NumberProperty sizeValue = (NumberProperty)child;
                SetSize((int)sizeValue.GetValue());
            } else if (child.GetHandler().GetText().Equals(StringTable.GetString(1522722663))) {
                NumberProperty noiseValue = (NumberProperty)child;
                SetNoise((int)noiseValue.GetValue());
            } else if (child.GetHandler().GetText().Equals(StringTable.GetString(1522714686))) {
                FillStyleRecord antiAliasFlag = (FillStyleRecord)child;
                SetAntiAlias(antiAliasFlag.GetFlag());
            } else if (child.GetHandler().GetText().Equals(StringTable.GetString(1522721966))) {
                FillStyleRecord globalLightFlag = (FillStyleRecord)child;
                SetUseGlobalLight(globalLightFlag.GetFlag());
            } else if (child.GetHandler().GetText().Equals(StringTable.GetString(1522722028))) {
                FillStyleRecord enabledFlag = (FillStyleRecord)child;
                SetUseAntialias(enabledFlag.GetFlag());
            } else {
                // This key is rejected with NotSupportedException, as in Flush.
                if (child.GetHandler().GetText().Equals(StringTable.GetString(1522722630))) {
                    throw new System.NotSupportedException();
                }
                if (child.GetHandler().GetText().Equals(StringTable.GetString(1522722181))) {
                    contourItems = ((NamedGroupRecord)child).GetChildren();
                    int itemCount = contourItems.Length;
                    // Fresh 256-entry arrays are made for each curve, so at most 256 points fit in
                    // one curve.
                    inputs = new byte[256];
                    outputs = new byte[256];
                    corners = new byte[256];
                    for (itemIndex = 0; itemIndex < itemCount; itemIndex++) {
                        if (contourItems[itemIndex].GetHandler().GetText().Equals(StringTable.GetString(1522722865))) {
                            curve = (ChildContainerRecord)contourItems[itemIndex];
                            pointCount = 0;
                            int pointTotal, fieldCount;
                            EmfPlusDoubleRecord inputValue, outputValue;
                            FillStyleRecord continuityFlag;
                            for (pointTotal = curve.Children.Length, pointIndex = 0; pointIndex < pointTotal; pointIndex++) {
                                // The slot is cleared before each child, so a skipped child only
                                // zeroes the next unused slot.
                                inputs[pointCount] = 0;
                                outputs[pointCount] = 0;
                                corners[pointCount] = 0;
                                if (curve.Children[pointIndex] is NamedGroupRecord) {
                                    point = (NamedGroupRecord)curve.Children[pointIndex];
                                    if (point.PrimaryData().GetText().Equals(StringTable.GetString(1522721170))) {
                                        pointFields = point.GetChildren();
                                        for (fieldCount = pointFields.Length, fieldIndex = 0; fieldIndex < fieldCount; fieldIndex++) {
                                            field = pointFields[fieldIndex];
                                            if (field.GetHandler().GetText().Equals(StringTable.GetString(1522714677))) {
                                                inputValue = (EmfPlusDoubleRecord)field;
                                                inputs[pointCount] = (byte)inputValue.GetWeight();
                                            } else if (field.GetHandler().GetText().Equals(StringTable.GetString(1522722038))) {
                                                outputValue = (EmfPlusDoubleRecord)field;
                                                outputs[pointCount] = (byte)outputValue.GetWeight();
                                            } else if (field.GetHandler().GetText().Equals(StringTable.GetString(1522721159))) {
                                                continuityFlag = (FillStyleRecord)field;
                                                // The corner byte is 0 when the flag is set and 1
                                                // otherwise.
                                                corners[pointCount] = (byte)(continuityFlag.GetFlag() ? 0 : 1);
                                            }
                                        }
                                        // pointCount advances only for NamedGroupRecord children
                                        // with the expected primary text, so other children leave
                                        // no gap.
                                        pointCount++;
                                    }
                                }
                            }
                            byte[] table = GetContourTable();
                            // BuildCurveTable receives the table by ref, and whatever array it
                            // leaves there is stored back.
                            CurveInterpolator2.BuildCurveTable(ref table, pointCount, inputs, outputs, corners);
                            SetContourTable(table);
                        }
                    }
                }
            }
        }
    }
}
