/// <summary>
/// Holds the settings of an inner shadow layer effect. The constructor reads them from a descriptor
/// block, and WriteDescriptors writes them back into that same descriptor. ApplyEffect calls
/// RenderShadow, which pastes the layer-masked shadow colour onto a padded canvas at an offset
/// taken from the light angle. It then chokes, blurs, contours and optionally adds noise to that
/// canvas, crops it back to layer size and multiplies its alpha by the layer's alpha. ApplyEffect
/// then blends the result into the caller's pixels. Slot 7 of the PsdLayerEffects arrays receives
/// this effect's bounds, blend mode, opacity and pixels.
/// </summary>
[TagAttribute]
internal sealed class ShadowEffect : EffectDescriptor
{
    internal static readonly double[,] Coefficients;
    /// <summary>
    /// The descriptor block passed to the constructor; WriteDescriptors updates its child blocks in
    /// place.
    /// </summary>
    private readonly ClassDefinition descriptor;
    private BlendModeKind blendMode;
    private SelneNo.Color color;
    private SelneNo.Color nativeColor;
    private byte opacity;
    private int angle;
    private bool useGlobalLight;
    private int distance;
    private int spread;
    private int size;
    private bool antiAliased;
    private int noise;
    private bool present;
    private bool showInDialog;
    /// <summary>
    /// Starts true and changes only when the descriptor carries the enabled key.
    /// </summary>
    private bool effectEnabled = true;
    /// <summary>
    /// Has 256 entries, all zero until ParseDescriptor builds it from a contour curve; RenderShadow
    /// passes it to ApplyContour.
    /// </summary>
    private byte[] contourLookupTable = new byte[256];

    /// <summary>
    /// Parsing goes through the property setters, so an out-of-range angle, spread or noise in the
    /// descriptor makes the constructor throw ResourceException2.
    /// </summary>
    public ShadowEffect(KeyedStreamBlock block)
    {
        // Throws InvalidCastException when the block is not a ClassDefinition.
        descriptor = (ClassDefinition)block;
        ParseDescriptor(descriptor);
    }

    public bool EffectEnabled
    {
        get
        {
            return effectEnabled;
        }

        set
        {
            effectEnabled = value;
        }
    }

    public BlendModeKind BlendMode
    {
        get
        {
            return blendMode;
        }

        set
        {
            blendMode = value;
        }
    }

    public SelneNo.Color Color
    {
        get
        {
            return color;
        }

        set
        {
            color = value;
        }
    }

    public SelneNo.Color NativeColor
    {
        get
        {
            return nativeColor;
        }

        set
        {
            nativeColor = value;
        }
    }

    public byte Opacity
    {
        get
        {
            return opacity;
        }

        set
        {
            opacity = value;
        }
    }

    public bool Present
    {
        get
        {
            return present;
        }

        set
        {
            present = value;
        }
    }

    public bool ShowInDialog
    {
        get
        {
            return showInDialog;
        }

        set
        {
            showInDialog = value;
        }
    }

    public int Angle
    {
        get
        {
            return angle;
        }

        set
        {
            // Accepts -179 through 180 inclusive, so 180 passes and -180 throws.
            if (value < -179 || value > 180)
            {
                throw new ResourceException2(StringDecoder.DecodeString(312981935));
            }

            angle = value;
        }
    }

    public bool UseGlobalLight
    {
        get
        {
            return useGlobalLight;
        }

        set
        {
            useGlobalLight = value;
        }
    }

    public int Distance
    {
        get
        {
            return distance;
        }

        set
        {
            distance = value;
        }
    }

    public int Spread
    {
        get
        {
            return spread;
        }

        set
        {
            // Spread is a percentage of Size and feeds the choke size in RenderShadow.
            if (value < 0 || value > 100)
            {
                throw new ResourceException2(StringDecoder.DecodeString(312981845));
            }

            spread = value;
        }
    }

    public int Size
    {
        get
        {
            return size;
        }

        set
        {
            size = value;
        }
    }

    public byte[] ContourLookupTable
    {
        get
        {
            return contourLookupTable;
        }

        set
        {
            contourLookupTable = value;
        }
    }

    public bool AntiAliased
    {
        get
        {
            return antiAliased;
        }

        set
        {
            antiAliased = value;
        }
    }

    public int Noise
    {
        get
        {
            return noise;
        }

        set
        {
            // Accepts 0 through 100; RenderShadow skips displacement when the value is zero.
            if (value < 0 || value > 100)
            {
                throw new ResourceException2(StringDecoder.DecodeString(312977494));
            }

            noise = value;
        }
    }

    public LayerEffectType Type
    {
        get
        {
            return LayerEffectType.InnerShadow;
        }
    }

    /// <summary>
    /// Blends the rendered shadow into pixels and returns a copy of the affected rectangle taken
    /// from the blended pixels, not the shadow pixels.
    /// </summary>
    public Pair<int[], SelneNo.Rectangle> ApplyEffect(int[] pixels, PsdLayerEffects effects, SelneNo.Rectangle bounds, SelneNo.Point origin, SelneNo.Point offset, PsdLayer layer)
    {
        Pair<int[], SelneNo.Rectangle> result = RenderShadow(pixels, effects, bounds, origin, offset, layer);
        // RenderShadow returns the caller's own array when the layer does not intersect bounds;
        // this reference check skips blending in that case.
        if (result.First() != pixels)
        {
            PixelCompositor.BlendPixels(pixels, bounds, result.First(), result.Second(), BlendMode, Opacity);
        }
        result = new Pair<int[], SelneNo.Rectangle>(PixelCompositor.CopyRegion(pixels, bounds, result.Second()), result.Second());
        return result;
    }

    /// <summary>
    /// Reads its settings from the inner shadow resource found in effects, which need not be this
    /// instance, and returns the masked shadow pixels with the visible layer rectangle.
    /// </summary>
    public Pair<int[], SelneNo.Rectangle> RenderShadow(int[] pixels, PsdLayerEffects effects, SelneNo.Rectangle bounds, SelneNo.Point origin, SelneNo.Point offset, PsdLayer layer)
    {
        ShadowEffect effect = effects.FindEffectResource(LayerEffectType.InnerShadow) as ShadowEffect;
        // Throws PsdImageException when effects holds no inner shadow resource.
        if (effect == null)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringDecoder.DecodeString(312981777));
        }

        PixelBuffer layerBuffer = new PixelBuffer();
        PixelBuffer canvas = new PixelBuffer();
        PixelBuffer shadow = new PixelBuffer();
        int lightAngle;
        if (effect.UseGlobalLight)
            lightAngle = ((PsdImage)(object)layer.Container).GetGlobalAngle();
        else
            lightAngle = effect.Angle;
        // Adding 0.5 and then truncating toward zero gives the shift. Distance 3 at 90 degrees
        // gives shiftX 0 and shiftY 3. At 180 degrees, -3 + 0.5 truncates to -2, so shiftX is 2.
        int shiftX = checked(-(int)(effect.Distance * System.Math.Cos(3.1415926535897931 * (lightAngle / 180d)) + 0.5));
        int shiftY = checked((int)(effect.Distance * System.Math.Sin(3.1415926535897931 * (lightAngle / 180d)) + 0.5));
        int shadowSize = effect.Size;
        // The paste offset is the Size padding plus the light shift. With Size 7 and shift (0, 3),
        // the offset is (7, 10).
        int offsetX = checked(shadowSize + shiftX);
        int offsetY = checked(shadowSize + shiftY);
        // The canvas adds Size padding on both sides plus the shift. A 100x50 layer with Size 7
        // and shift (0, 3) gives a 114x67 canvas, and checked arithmetic throws OverflowException
        // on int overflow.
        int canvasWidth = checked(layer.Width + shadowSize + offsetX);
        int canvasHeight = checked(layer.Height + shadowSize + offsetY);
        // A large negative shift, such as a long distance at 0 degrees, can make a dimension
        // negative; this also throws OverflowException.
        if (canvasWidth < 0 || canvasHeight < 0)
        {
            throw new System.OverflowException();
        }

        int canvasLength = checked(canvasWidth * canvasHeight);
        // Slot 7 bounds are recorded before the visibility check, so they are set even when the
        // method returns early.
        SetEffectBounds(effect, effects, canvasWidth, canvasHeight);
        uint[] canvasPixels = new uint[canvasLength];
        // The whole canvas starts as the effect colour with its own alpha, so the padding area
        // counts as shadow.
        int argb = effect.Color.ToArgb();
        for (int i = 0; i < canvasPixels.Length; ++i)
        {
            canvasPixels[i] = (uint)argb;
        }

        layerBuffer.SetWidth(layer.Width);
        layerBuffer.SetHeight(layer.Height);
        // Only the part of the layer inside bounds is copied; an empty intersection returns the
        // caller's array and bounds unchanged.
        SelneNo.Rectangle visible = SelneNo.Rectangle.Intersect(new SelneNo.Rectangle(layer.GetLeft(), layer.GetTop(), layer.Width, layer.Height), bounds);
        if (visible.IsEmpty)
        {
            return new Pair<int[], SelneNo.Rectangle>(pixels, bounds);
        }

        // The layer-sized buffer starts zeroed; CopyIntersectingRows fills it from pixels, which
        // is laid out by bounds.
        int[] layerPixels = new int[layer.Width * layer.Height];
        PixelCompositor.CopyIntersectingRows(layerPixels, visible, pixels, bounds);
        // Casting an int[] through object to uint[] reinterprets the same array without copying.
        layerBuffer.SetPixels((uint[])(object)layerPixels);
        int[] shadowPixels = new int[layer.Width * layer.Height];
        shadow.SetWidth(layer.Width);
        shadow.SetHeight(layer.Height);
        shadow.SetPixels((uint[])(object)shadowPixels);
        canvas.SetWidth(canvasWidth);
        canvas.SetHeight(canvasHeight);
        canvas.SetPixels(canvasPixels);
        _ = canvas.GetPixels();
        // Order matters: fill the shadow with the colour, mask it by the layer, then paste it onto
        // the canvas before any blur.
        PixelBufferOps.Fill(ref shadow, effect.Color);
        PixelBufferOps.MultiplyAlphaByMask(ref shadow, layerBuffer);
        // Pastes at the padded offset, using this instance's Color.
        PixelBufferOps.PasteAt(ref canvas, shadow, offsetX, offsetY, Color);
        // Rounds Spread percent of Size to the nearest pixel. Spread 50 with Size 7 gives (350 +
        // 50) / 100 = 4 for the choke, leaving a blur of 3; Spread 0 gives choke 0 and blur 7.
        int chokeSize = (effect.Spread * effect.Size + 50) / 100;
        int blurSize = effect.Size - chokeSize;
        if (chokeSize != 0)
        {
            PixelBufferOps.ApplyGaussianBlur(ref canvas, chokeSize);
            // After the choke blur, ThresholdAlpha is applied to the canvas before the second
            // blur.
            PixelBufferOps.ThresholdAlpha(ref canvas, true);
        }

        if (blurSize != 0)
        {
            PixelBufferOps.ApplyGaussianBlur(ref canvas, blurSize);
        }

        PixelBufferOps.ApplyContour(ref canvas, effect.ContourLookupTable, effect.AntiAliased, true);
        if (effect.Noise > 0)
        {
            // The displacement position is the slot 7 origin, set to zero by SetEffectBounds, plus
            // the layer's left and top.
            PixelBufferOps.ApplyDisplacement(ref canvas, effect.Noise, effects.GetEffectsLeftCoordinates()[7] + layer.GetLeft(), effects.GetEffectsTopCoordinates()[7] + layer.GetTop(), effects);
        }

        // Copies from the canvas at (Size, Size), skipping the padding, back into the layer-sized
        // shadow buffer.
        PixelBufferOps.CopyRegionFrom(shadow, canvas, shadowSize, shadowSize);
        // Stores the array reference, so the alpha changes made by the following loop are also
        // seen through slot 7.
        effects.GetImageData()[7] = shadowPixels;
        for (int i = 0; i < layerPixels.Length; ++i)
        {
            // Scales shadow alpha by layer alpha and keeps the RGB bits. Layer 128 with shadow 128
            // gives 128 * 128 / 255 = 64.
            int layerAlpha = (layerPixels[i] >> 24) & 255;
            int shadowAlpha = (shadowPixels[i] >> 24) & 255;
            int alpha = layerAlpha * shadowAlpha / 255;
            shadowPixels[i] = shadowPixels[i] & 16777215 | alpha << 24;
        }

        // Returns the visible rectangle, not bounds, which ApplyEffect uses for blending and
        // copying.
        return new Pair<int[], SelneNo.Rectangle>(shadowPixels, visible);
    }

    /// <summary>
    /// Walks the top-level blocks of the stored descriptor and writes current values into those
    /// with matching keys. Blocks with a null key or an unmatched key are left alone, so present,
    /// show-in-dialog and the contour table are not written back. A block of an unexpected type
    /// throws InvalidCastException.
    /// </summary>
    public void WriteDescriptors()
    {
        foreach (KeyedStreamBlock block in descriptor.GetStructures())
        {
            string key = block.GetKeyName().GetClassName();
            if (key == null)
            {
                continue;
            }

            if (key == StringDecoder.DecodeString(312980045))
            {
                ((BoolRecord)block).SetFlag(effectEnabled);
            }
            else if (key == StringDecoder.DecodeString(312979998))
            {
                ((UnitValue2)block).SetValue(Angle);
            }
            else if (key == StringDecoder.DecodeString(312980031))
            {
                ((UnitValue2)block).SetValue(Size);
            }
            else if (key == StringDecoder.DecodeString(312979979))
            {
                ((BoolRecord)block).SetFlag(UseGlobalLight);
            }
            else if (key == StringDecoder.DecodeString(312979989))
            {
                ((UnitValue2)block).SetValue(Distance);
            }
            else if (key == StringDecoder.DecodeString(312980008))
            {
                ((UnitValue2)block).SetValue(Spread);
            }
            else if (key == StringDecoder.DecodeString(312975246))
            {
                // Writes R, G and B into the first three child blocks in that order, so the colour
                // descriptor needs at least three numeric children.
                ClassDefinition colorDescriptor = (ClassDefinition)block;
                ((NumericAttribute)colorDescriptor.GetStructures()[0]).SetValue(color.R);
                ((NumericAttribute)colorDescriptor.GetStructures()[1]).SetValue(color.G);
                ((NumericAttribute)colorDescriptor.GetStructures()[2]).SetValue(color.B);
            }
            else if (key == StringDecoder.DecodeString(312980018))
            {
                ((UnitValue2)block).SetValue(Noise);
            }
            else if (key == StringDecoder.DecodeString(312970956))
            {
                ((BoolRecord)block).SetFlag(AntiAliased);
            }
            else if (key == StringDecoder.DecodeString(312980065))
            {
                ((EnumTypeRecord)block).SetEnumName(new ClassIdentifier(PsdDescriptorConverter.FormatColorSpace(BlendMode)));
            }
            else if (key == StringDecoder.DecodeString(312980267))
            {
                ((UnitValue2)block).SetValue(opacity / 255d * 100d);
            }
            else if (key == StringDecoder.DecodeString(312980947))
            {
                // ParseDescriptor throws for the same key, so a descriptor that contains it
                // already fails in the constructor.
                throw new System.NotSupportedException();
            }
        }
    }

    /// <summary>
    /// Builds fourteen blocks in fixed order. The enabled, present and show-in-dialog flags are
    /// true, the blend mode is Normal, the colour is black and opacity is 100 percent. Global light
    /// is on, the angle is 90, distance is 3 pixels, spread is 0, size is 7 pixels and noise is 0
    /// percent. Anti-aliasing is off, and a contour block comes from CreateGradientFill. Passing
    /// the result to the constructor gives Opacity 255.
    /// </summary>
    internal static ClassDefinition CreateDefaultDescriptor()
    {
        KeyedStreamBlock[] blocks = new KeyedStreamBlock[14];
        BoolRecord enabled = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980045)));
        enabled.SetFlag(true);
        blocks[0] = enabled;
        BoolRecord present = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980032)));
        present.SetFlag(true);
        blocks[1] = present;
        BoolRecord showInDialog = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980050)));
        showInDialog.SetFlag(true);
        blocks[2] = showInDialog;
        blocks[3] = new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312980065)), new ClassIdentifier(StringDecoder.DecodeString(312980084)), new ClassIdentifier(PsdDescriptorConverter.FormatColorSpace(BlendModeKind.Normal)));
        blocks[4] = PsdDescriptorConverter.CreateRgbDescriptor(0, 0, 0);
        UnitValue2 opacity = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980267)));
        opacity.SetUnitType(MeasureUnit.Percent);
        opacity.SetValue(100d);
        blocks[5] = opacity;
        BoolRecord useGlobalLight = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312979979)));
        useGlobalLight.SetFlag(true);
        blocks[6] = useGlobalLight;
        UnitValue2 angle = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312979998)));
        angle.SetUnitType(MeasureUnit.Angle);
        angle.SetValue(90d);
        blocks[7] = angle;
        UnitValue2 distance = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312979989)));
        distance.SetUnitType(MeasureUnit.Pixels);
        distance.SetValue(3d);
        blocks[8] = distance;
        UnitValue2 spread = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980008)));
        spread.SetUnitType(MeasureUnit.Pixels);
        spread.SetValue(0d);
        blocks[9] = spread;
        UnitValue2 size = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980031)));
        size.SetUnitType(MeasureUnit.Pixels);
        size.SetValue(7d);
        blocks[10] = size;
        UnitValue2 noise = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980018)));
        noise.SetUnitType(MeasureUnit.Percent);
        noise.SetValue(0d);
        blocks[11] = noise;
        BoolRecord antiAliased = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312970956)));
        antiAliased.SetFlag(false);
        blocks[12] = antiAliased;
        blocks[13] = PixelBufferOps.CreateGradientFill(StringDecoder.DecodeString(312980244));
        return new ClassDefinition(new ClassIdentifier(StringDecoder.DecodeString(312980956)), ClassIdentifier.CreateDefault(), string.Empty, blocks);
    }

    private void SetEffectBounds(ShadowEffect effect, PsdLayerEffects effects, int width, int height)
    {
        // Slot 7 must match the GetImageData and displacement indices used in RenderShadow.
        int index = 7;
        // The bounds start at the origin and span the padded canvas size; blend mode and opacity
        // come from the effect that was found, not necessarily this instance.
        effects.GetEffectsLeftCoordinates()[index] = 0;
        effects.GetEffectsTopCoordinates()[index] = 0;
        effects.GetEffectsRightCoordinates()[index] = effects.GetEffectsLeftCoordinates()[index] + width;
        effects.GetEffectsBottomCoordinates()[index] = effects.GetEffectsTopCoordinates()[index] + height;
        effects.GetEffectsWidth()[index] = width;
        effects.GetEffectsHeight()[index] = height;
        effects.GetEffectsBlendModes()[index] = effect.BlendMode;
        effects.GetEffectsOpacities()[index] = effect.Opacity;
    }

    /// <summary>
    /// Each block is tested against two separate if chains: the first handles blend mode and
    /// present, and the second handles the other keys. Unknown keys are ignored, and numeric values
    /// are truncated by the int casts before the setters check their ranges.
    /// </summary>
    private void ParseDescriptor(ClassDefinition source)
    {
        for (int i = 0; i < source.GetStructures().Length; ++i)
        {
            KeyedStreamBlock block = source.GetStructures()[i];
            if (block.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312980065)))
            {
                EnumTypeRecord modeRecord = (EnumTypeRecord)block;
                BlendMode = PsdDescriptorConverter.ParseColorSpace(modeRecord);
            }
            else if (block.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312980032)))
            {
                BoolRecord presentRecord = (BoolRecord)block;
                Present = presentRecord.GetFlag();
            }

            if (block.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312980050)))
            {
                BoolRecord showRecord = (BoolRecord)block;
                ShowInDialog = showRecord.GetFlag();
            }
            else if (block.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312975246)))
            {
                ClassDefinition colorDescriptor = (ClassDefinition)block;
                Color = PsdDescriptorConverter.ToColor(colorDescriptor);
            }
            else if (block.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312980267)))
            {
                UnitValue2 opacityValue = (UnitValue2)block;
                // Maps percent to 0 to 255 with rounding: 100 gives 255.5, which becomes 255, and
                // 50 gives 128.
                Opacity = (byte)((opacityValue.GetValue() * 2.55d) + 0.5);
            }
            else if (block.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312979998)))
            {
                UnitValue2 angleValue = (UnitValue2)block;
                Angle = (int)angleValue.GetValue();
            }
            else if (block.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312979989)))
            {
                UnitValue2 distanceValue = (UnitValue2)block;
                Distance = (int)distanceValue.GetValue();
            }
            else if (block.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312980008)))
            {
                UnitValue2 spreadValue = (UnitValue2)block;
                Spread = (int)spreadValue.GetValue();
            }
            else if (block.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312980031)))
            {
                UnitValue2 sizeValue = (UnitValue2)block;
                Size = (int)sizeValue.GetValue();
            }
            else if (block.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312980018)))
            {
                UnitValue2 noiseValue = (UnitValue2)block;
                Noise = (int)noiseValue.GetValue();
            }
            else if (block.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312970956)))
            {
                BoolRecord antiAliasedRecord = (BoolRecord)block;
                AntiAliased = antiAliasedRecord.GetFlag();
            }
            else if (block.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312979979)))
            {
                BoolRecord globalLightRecord = (BoolRecord)block;
                UseGlobalLight = globalLightRecord.GetFlag();
            }
            else if (block.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312980045)))
            {
                BoolRecord enabledRecord = (BoolRecord)block;
                EffectEnabled = enabledRecord.GetFlag();
            }
            else if (block.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312980947)))
            {
                throw new System.NotSupportedException();
            }
            else if (block.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312980244)))
            {
                // Reads the contour descriptor's curve child blocks. Each one resets pointCount
                // and rebuilds ContourLookupTable from its own points.
                KeyedStreamBlock[] contourBlocks = ((ClassDefinition)block).GetStructures();
                int contourBlockCount = contourBlocks.Length;
                byte[] inputs = new byte[256];
                byte[] outputs = new byte[256];
                byte[] corners = new byte[256];
                int pointCount = 0;
                for (int j = 0; j < contourBlockCount; ++j)
                {
                    if (contourBlocks[j].GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312979168)))
                    {
                        ContainerRecord curve = (ContainerRecord)contourBlocks[j];
                        pointCount = 0;
                        // Caps the point count at 256, the size of the input, output and corner
                        // arrays.
                        int curveLength = System.Math.Min(curve.Types.Length, inputs.Length);
                        for (int k = 0; k < curveLength; ++k)
                        {
                            inputs[pointCount] = 0;
                            outputs[pointCount] = 0;
                            corners[pointCount] = 0;
                            // An entry that is not a point of the expected class leaves pointCount
                            // unchanged, and the next entry reuses the zeroed slot.
                            if ((object)curve.Types[k] is ClassDefinition point)
                            {
                                if (point.GetClassId().GetClassName().Equals(StringDecoder.DecodeString(312981279)))
                                {
                                    KeyedStreamBlock[] pointFields = point.GetStructures();
                                    int fieldCount = pointFields.Length;
                                    for (int n = 0; n < fieldCount; ++n)
                                    {
                                        KeyedStreamBlock field = pointFields[n];
                                        if (field.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312971065)))
                                        {
                                            NumericAttribute inputValue = (NumericAttribute)field;
                                            inputs[pointCount] = (byte)inputValue.GetValue();
                                        }
                                        else if (field.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312980131)))
                                        {
                                            NumericAttribute outputValue = (NumericAttribute)field;
                                            outputs[pointCount] = (byte)outputValue.GetValue();
                                        }
                                        else if (field.GetKeyName().GetClassName().Equals(StringDecoder.DecodeString(312981266)))
                                        {
                                            BoolRecord continuity = (BoolRecord)field;
                                            // A set continuity flag stores 0 and a cleared one
                                            // stores 1; fields missing from a point stay 0.
                                            corners[pointCount] = (byte)(1 - (continuity.GetFlag() ? 1 : 0));
                                        }
                                    }
                                    ++pointCount;
                                }
                            }
                        }

                        // The table goes to BuildLookupTable by ref and is stored back through the
                        // property, so a replaced array is kept.
                        byte[] table = ContourLookupTable;
                        CurveTableBuilder.BuildLookupTable(ref table, System.Math.Min(pointCount, inputs.Length), inputs, outputs, corners);
                        ContourLookupTable = table;
                    }
                }
            }
        }
    }
}
