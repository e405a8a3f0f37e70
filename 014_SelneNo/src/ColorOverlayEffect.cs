/*
 * Holds a colour-overlay layer effect: reads its settings from a descriptor tree, writes them
 * back, and renders the overlay into a pixel buffer. The constructor keeps the descriptor and Init
 * copies its records into the fields. WriteToDescriptor pushes the current field values into those
 * same records in place. Rendering builds a pattern that keeps each pixel's alpha but takes its
 * RGB from the overlay colour. It blends that pattern into the buffer with the blend mode and
 * opacity, then returns a copy of the affected region.
 */
using SelneNo;

[TagAttribute]
internal sealed class ColorOverlayEffect : EffectDescriptor
{
    private BlendModeKind blendMode;
    private Color color;
    private byte opacity;
    private bool present;
    private bool showInDialog;
    private ClassDefinition effect;
    /// <summary>
    /// Starts true, so a descriptor without an enab record counts as enabled. The other fields
    /// start at their zero values until Init finds a matching record.
    /// </summary>
    private bool effectEnabled = true;

    public ColorOverlayEffect(KeyedStreamBlock effect)
    {
        // The cast throws InvalidCastException unless the block is a ClassDefinition. The same
        // object is kept so WriteToDescriptor can edit it in place.
        this.effect = (ClassDefinition)effect;
        Init(effect, this);
    }

    public bool EffectEnabled
    {
        get
        {
            return this.effectEnabled;
        }

        set
        {
            this.effectEnabled = value;
        }
    }

    public BlendModeKind BlendMode
    {
        get
        {
            return this.blendMode;
        }

        set
        {
            this.blendMode = value;
        }
    }

    public Color Color
    {
        get
        {
            return this.color;
        }

        internal set
        {
            this.color = value;
        }
    }

    public byte Opacity
    {
        get
        {
            return this.opacity;
        }

        set
        {
            this.opacity = value;
        }
    }

    public LayerEffectType Type
    {
        get
        {
            return LayerEffectType.ColorOverlay;
        }
    }

    public bool Present
    {
        get
        {
            return this.present;
        }

        set
        {
            this.present = value;
        }
    }

    public bool ShowInDialog
    {
        get
        {
            return this.showInDialog;
        }

        set
        {
            this.showInDialog = value;
        }
    }

    public Pair<int[], Rectangle> RenderWithEffect(int[] buffer, PsdLayerEffects source, Rectangle srcBounds, Point jitter, Point offset, PsdLayer layer)
    {
        Pair<int[], Rectangle> buf = this.RenderColorOverlay(buffer, source, srcBounds, jitter, offset, layer);
        // RenderColorOverlay returns the caller's own array only when the layer misses srcBounds.
        // A different array therefore means there are pattern pixels to blend over the returned
        // rectangle.
        if (buf.First() != buffer)
        {
            PixelCompositor.BlendPixels(buffer, srcBounds, buf.First(), buf.Second(), this.BlendMode, this.Opacity);
        }
        // The result is a copy of the buffer cut to the returned rectangle. After a blend that is
        // the layer/source intersection; when nothing was drawn it is all of srcBounds.
        buf = new Pair<int[], Rectangle>(PixelCompositor.CopyRegion(buffer, srcBounds, buf.Second()), buf.Second());

        return buf;
    }

    public Pair<int[], Rectangle> RenderColorOverlay(int[] buffer, PsdLayerEffects source, Rectangle srcBounds, Point jitter, Point offset, PsdLayer layer)
    {
        int col;
        Color colt;
        // The effect is looked up on source, not taken from this instance, but the colour used
        // below is this instance's Color.
        ColorOverlayEffect colorOverlay = (ColorOverlayEffect)source.FindEffectResource(LayerEffectType.ColorOverlay);
        if (colorOverlay == null)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("Exception occured - cannot detect effect!");
        }

        this.ConvertFromEffectParams(colorOverlay, source, layer.Width, layer.Height);
        colt = this.Color;
        col = colt.ToArgb();
        int[] pattern = new int[layer.Width * layer.Height];
        Rectangle r = Rectangle.Intersect(srcBounds, new Rectangle(layer.GetLeft(), layer.GetTop(), layer.Width, layer.Height));

        if (r.IsEmpty)
        {
            return new Pair<int[], Rectangle>(buffer, srcBounds);
        }

        // Example: srcBounds (0,0,10,10) and r (2,3,4,4). Pixel x=3, y=4 reads buffer index 3 +
        // 4*10 = 43 and writes pattern index 1 + 1*4 = 5, so the pattern is packed row by row at
        // r's width.
        for (int x = r.Left; x < r.Right; ++x)
        {
            for (int y = r.Top; y < r.Bottom; ++y)
            {
                int i = x - srcBounds.Left + ((y - srcBounds.Top) * srcBounds.Width);
                int j = x - r.Left + ((y - r.Top) * r.Width);
                // Source alpha, overlay RGB: buffer pixel 0x80112233 with colour 0xFFAABBCC gives
                // 0x80AABBCC.
                pattern[j] = ((buffer[i] >> 24) & 255) << 24 | ((col >> 16) & 255) << 16 | ((col >> 8) & 255) << 8 | (col & 255);
            }
        }

        return new Pair<int[], Rectangle>(pattern, r);
    }

    public void WriteToDescriptor()
    {
        // Only records already in the descriptor are updated. A missing key is not added, and
        // unlisted keys are left alone.
        foreach (KeyedStreamBlock item in this.effect.GetStructures())
        {
            switch (item.GetKeyName().GetClassName())
            {
                case "enab":
                    ((BoolRecord)item).SetFlag(this.effectEnabled);
                    break;

                case "present":
                    ((BoolRecord)item).SetFlag(this.present);
                    break;

                case "showInDialog":
                    ((BoolRecord)item).SetFlag(this.showInDialog);
                    break;

                case "Md  ":
                    ((EnumTypeRecord)item).SetEnumName(new ClassIdentifier(PsdDescriptorConverter.FormatColorSpace(this.BlendMode)));
                    break;

                case "Clr ":
                    // The first three children must be numeric and in red, green, blue order;
                    // fewer children make the indexing throw.
                    ClassDefinition clrEffectParam = (ClassDefinition)item;
                    ((NumericAttribute)clrEffectParam.GetStructures()[0]).SetValue(this.color.R);
                    ((NumericAttribute)clrEffectParam.GetStructures()[1]).SetValue(this.color.G);
                    ((NumericAttribute)clrEffectParam.GetStructures()[2]).SetValue(this.color.B);
                    break;

                case "Opct":
                    UnitValue2 opctEffectParam = (UnitValue2)item;
                    // Converts the 0-255 byte back to a percentage: 255 gives 100 and 128 gives
                    // about 50.2. A round trip through Init can therefore shift the value
                    // slightly.
                    opctEffectParam.SetValue(((double)this.Opacity / 255) * 100.0);
                    break;
            }
        }
    }

    /// <summary>
    /// Builds a descriptor with all three flags on, Normal blend mode, black colour and 100 percent
    /// opacity. Init reads that opacity as 255.
    /// </summary>
    internal static ClassDefinition CreateDefaultDescriptor()
    {
        BoolRecord enabled = new BoolRecord(new ClassIdentifier("enab"));
        enabled.SetFlag(true);

        BoolRecord present = new BoolRecord(new ClassIdentifier("present"));
        present.SetFlag(true);

        BoolRecord showInDialog = new BoolRecord(new ClassIdentifier("showInDialog"));
        showInDialog.SetFlag(true);

        EnumTypeRecord blendMode = new EnumTypeRecord(
            new ClassIdentifier("Md  "),
            new ClassIdentifier("BlendMode"),
            new ClassIdentifier(PsdDescriptorConverter.FormatColorSpace(BlendModeKind.Normal)));

        ClassDefinition color = PsdDescriptorConverter.CreateRgbDescriptor(0, 0, 0);

        UnitValue2 opacity = new UnitValue2(new ClassIdentifier("Opct"));
        opacity.SetValue(100d);

        var items = new KeyedStreamBlock[]
                               {
                                   enabled,
                                   present,
                                   showInDialog,
                                   blendMode,
                                   color,
                                   opacity
                               };

        ClassDefinition param = new ClassDefinition(
            new ClassIdentifier(StringDecoder.DecodeString(312981316)),
            ClassIdentifier.CreateDefault(),
            string.Empty,
            items);

        return param;
    }

    private static void Init(KeyedStreamBlock effect, ColorOverlayEffect colorOverlayEffect)
    {
        ClassDefinition descriptor = (ClassDefinition)effect;
        foreach (KeyedStreamBlock item in descriptor.GetStructures())
        {
            // Keys are compared exactly, including the trailing spaces in "Md  " and "Clr ". A
            // record matching no key is ignored, and its field keeps its earlier value.
            if (item.GetKeyName().GetClassName().Equals("present"))
            {
                BoolRecord present = (BoolRecord)item;
                colorOverlayEffect.Present = present.GetFlag();
            }

            if (item.GetKeyName().GetClassName().Equals("showInDialog"))
            {
                BoolRecord showInDialog = (BoolRecord)item;
                colorOverlayEffect.ShowInDialog = showInDialog.GetFlag();
            }

            if (item.GetKeyName().GetClassName().Equals("Md  "))
            {
                EnumTypeRecord blendMode = (EnumTypeRecord)item;
                colorOverlayEffect.BlendMode = PsdDescriptorConverter.ParseColorSpace(blendMode);
            }
            else if (item.GetKeyName().GetClassName().Equals("Clr "))
            {
                ClassDefinition clrEffectParam = (ClassDefinition)item;
                colorOverlayEffect.Color = PsdDescriptorConverter.ToColor(clrEffectParam);
            }
            else if (item.GetKeyName().GetClassName().Equals("Opct"))
            {
                UnitValue2 opctEffectParam = (UnitValue2)item;
                // Percentage to byte with rounding: 100 gives 255.5, truncated to 255; 50 gives
                // 127.5 + 0.5 = 128.
                colorOverlayEffect.Opacity = (byte)((opctEffectParam.GetValue() * 2.55) + 0.5);
            }
            else if (item.GetKeyName().GetClassName().Equals("enab"))
            {
                BoolRecord enabParam = (BoolRecord)item;
                colorOverlayEffect.EffectEnabled = enabParam.GetFlag();
            }
        }
    }

    private void ConvertFromEffectParams(ColorOverlayEffect overlay, PsdLayerEffects source, int width, int height)
    {
        // Only slot 4 of each array is written. Left and top receive width and height, and right
        // and bottom add them again: a 30 by 20 layer gives 30, 20, 60, 40.
        int index = 4;
        source.GetEffectsLeftCoordinates()[index] = width;
        source.GetEffectsTopCoordinates()[index] = height;
        source.GetEffectsRightCoordinates()[index] = source.GetEffectsLeftCoordinates()[index] + width;
        source.GetEffectsBottomCoordinates()[index] = source.GetEffectsTopCoordinates()[index] + height;
        source.GetEffectsBlendModes()[index] = overlay.BlendMode;
        source.GetEffectsOpacities()[index] = overlay.Opacity;
    }
}
