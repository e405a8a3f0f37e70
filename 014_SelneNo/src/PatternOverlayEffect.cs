/*
 * Models a pattern overlay layer effect that is read from, and written back to, one keyed
 * descriptor structure. The constructor keeps that structure, creates empty pattern settings and
 * fills the flags, blend mode, opacity and pattern settings from it. ApplyEffect asks BlendPixels
 * for a buffer that takes its colour from the layer raster and its alpha from the input, covering
 * only where the bounds meet the layer. It blends that buffer into the input with the blend mode
 * and opacity, then returns the CopyRegion result for that area. WriteEffectSettings pushes the
 * current values back into the kept structure, and CreateDefaultLayer builds a new structure with
 * default values.
 */
using System;
using System.Collections.Generic;
using SelneNo;

/// <summary>
/// Pattern overlay effect.
/// </summary>
[Tag]
internal sealed class PatternOverlayEffect : EffectDescriptor
{
    /// <summary>
    /// Starts as true and keeps that value when the loaded structure has no "enab" entry.
    /// </summary>
    private bool _effectEnabled = true;
    private BlendModeKind _blendMode;
    /// <summary>
    /// Holds opacity on a 0..255 scale. Loading multiplies the stored percent by 2.55, and writing
    /// divides by 255 and multiplies by 100.
    /// </summary>
    private byte _opacity = 0;
    private bool _present;
    private bool _showInDialog;
    private PatternFill _settings;
    private ClassDefinition _classStructure;

    /// <summary>
    /// The cast throws InvalidCastException when the block is not a ClassDefinition. The settings
    /// object must exist before LoadFromLayer, because LoadFromLayer's last step reads pattern
    /// descriptors into it.
    /// </summary>
    public PatternOverlayEffect(KeyedStreamBlock classStructure)
    {
        this._classStructure = (ClassDefinition)classStructure;
        this._settings = new PatternFill();
        this.LoadFromLayer(classStructure);
    }

    /// <summary>
    /// Gets and sets pattern and linked patterns settings.
    /// </summary>
    public PatternFill Settings
    {
        get { return this._settings; }

        set { this._settings = value; }
    }

    /// <summary>
    /// Gets and sets a value indicating whether the effect is enabled or not.
    /// </summary>
    public bool EffectEnabled
    {
        get { return this._effectEnabled; }

        set { this._effectEnabled = value; }
    }

    /// <summary>
    /// Gets and sets the blend mode.
    /// </summary>
    public BlendModeKind BlendMode
    {
        get { return this._blendMode; }

        set { this._blendMode = value; }
    }

    /// <summary>
    /// Gets opacity as a percent.
    /// Value should be in [0..100] interval.
    /// </summary>
    public byte Opacity
    {
        get { return this._opacity; }

        // No range check is made, so any byte is stored and later written as a percent up to 100.
        set { this._opacity = value; }
    }

    /// <summary>
    /// Gets the effect type.
    /// </summary>
    public LayerEffectType Type
    {
        get { return LayerEffectType.PatternOverlay; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this effect is present.
    /// </summary>
    public bool Present
    {
        get { return this._present; }

        set { this._present = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this effect should be shown in dialog.
    /// </summary>
    public bool ShowInDialog
    {
        get { return this._showInDialog; }

        set { this._showInDialog = value; }
    }

    /// <summary>
    /// Applies effect.
    /// </summary>
    /// <returns>The resulting buffer and its bounds.</returns>
    public Pair<int[], Rectangle> ApplyEffect(int[] buffer, PsdLayerEffects context, Rectangle bounds, Point sourceOffset, Point pixelRatio, PsdLayer effectGroup)
    {
        // BlendPixels returns one of two things. Either it gives back the input buffer with the
        // original bounds, when the layer does not overlap them, or it gives a new buffer for the
        // overlap rectangle.
        var result = this.BlendPixels(buffer, context, bounds, sourceOffset, pixelRatio, effectGroup);

        // This is a reference comparison. When nothing overlapped, the input buffer came back as
        // is, and blending it onto itself is skipped.
        if (result.First() != buffer)
        {
            PixelCompositor.BlendPixels(buffer, bounds, result.First(), result.Second(), this.BlendMode, this.Opacity);
        }

        // Both paths end in CopyRegion over the returned rectangle. With no overlap, that
        // rectangle is the whole of the original bounds.
        result = new Pair<int[], Rectangle>(PixelCompositor.CopyRegion(buffer, bounds, result.Second()), result.Second());

        return result;
    }

    /// <summary>
    /// Creates effect buffer.
    /// </summary>
    /// <returns>The effect buffer and its bounds.</returns>
    public Pair<int[], Rectangle> BlendPixels(int[] inputBuffer, PsdLayerEffects context, Rectangle bounds, Point sourceOffset, Point pixelRatio, PsdLayer effectGroup)
    {
        int x;
        int y;
        Rectangle roi;
        // The buffer is sized to the whole layer but indexed by the overlap rectangle. The overlap
        // is never larger than the layer, so the highest index, roi.Width * roi.Height - 1, stays
        // inside.
        int[] buffer = new int[effectGroup.Width * effectGroup.Height];
        // Places the layer rectangle in the same coordinate space as bounds, so the two can be
        // intersected.
        Rectangle intersectionBounds = new Rectangle(effectGroup.GetLeft(), effectGroup.GetTop(), effectGroup.Width, effectGroup.Height);

        // For example, bounds (0,0,100,100) and a 50x50 layer at (80,90) give roi (80,90,20,10).
        roi = Rectangle.Intersect(bounds, intersectionBounds);

        if (roi.IsEmpty)
        {
            return new Pair<int[], Rectangle>(inputBuffer, bounds);
        }

        // The cached raster is disposed when the loop ends, so pixels must be read from it inside
        // this block.
        using (var source = new CachedRasterImage2(effectGroup, bounds.Width, bounds.Height))
        {
            var renderedImage = new PatternBrushTile(source, bounds, this.Settings);
            // The pattern tile is generated over the bounds before any pixel is read from source
            // in the loop below.
            renderedImage.GenerateResult(bounds);

            for (x = roi.Left; x < roi.Right; x++)
            {
                for (y = roi.Top; y < roi.Bottom; y++)
                {
                    var sourceColor = source.GetPixel(x, y).ToArgb();
                    // Both indices are row-major, one relative to bounds and one to roi. With
                    // bounds (0,0,100,100), roi (80,90,20,10) and the pixel (85,95), inputIndex is
                    // 85 + 95*100 = 9585 and outputIndex is 5 + 5*20 = 105.
                    var inputIndex = (x - bounds.Left) + (y - bounds.Top) * bounds.Width;
                    var outputIndex = (x - roi.Left) + (y - roi.Top) * roi.Width;
                    // The top byte (alpha) comes from the input pixel and the lower three bytes
                    // (RGB) come from the raster. Masking with 0xff after each shift drops the
                    // sign bits of the int.
                    buffer[outputIndex] = (((inputBuffer[inputIndex] >> 24) & 0xff) << 24) | (((sourceColor >> 16) & 0xff) << 16) | (((sourceColor >> 8) & 0xff) << 8) | (sourceColor & 0xff);
                }
            }
        }

        return new Pair<int[], Rectangle>(buffer, roi);
    }

    /// <summary>
    /// Writes into the structure last passed to LoadFromLayer and matches items by key name.
    /// Entries with other keys are left untouched, and an item whose type does not match its key
    /// makes the cast throw.
    /// </summary>
    public void WriteEffectSettings()
    {
        foreach (KeyedStreamBlock item in this._classStructure.GetStructures())
        {
            string key = item.GetKeyName().GetClassName();
            switch (key)
            {
                case "enab":
                    {
                        ((BoolRecord)item).SetFlag(this._effectEnabled);
                        break;
                    }

                case "present":
                    {
                        ((BoolRecord)item).SetFlag(this._present);
                        break;
                    }

                case "showInDialog":
                    {
                        ((BoolRecord)item).SetFlag(this._showInDialog);
                        break;
                    }

                case "Md  ":
                    {
                        ((EnumTypeRecord)item).SetEnumName(new ClassIdentifier(PsdDescriptorConverter.FormatColorSpace(this.BlendMode)));
                        break;
                    }

                case "Opct":
                    {
                        ((UnitValue2)item).SetValue((((double)this._opacity) / 255d) * 100);
                        break;
                    }

                default:
                    {
                        break;
                    }
            }
        }

        PsdDescriptorConverter.WriteDescriptors(this._settings, this._classStructure);
    }

    /// <summary>
    /// Builds a new descriptor with three of its flags set to true, a Normal blend mode and opacity
    /// at 100 percent. It then appends the pattern entries from BuildPatternShapes, using black, a
    /// value of 100, false and the origin point.
    /// </summary>
    internal static ClassDefinition CreateDefaultLayer()
    {
        var enab = new BoolRecord(new ClassIdentifier("enab")) { };
        enab.SetFlag(true);

        var present = new BoolRecord(new ClassIdentifier("present")) { };
        present.SetFlag(true);

        var showInDialog = new BoolRecord(new ClassIdentifier("showInDialog")) { };
        showInDialog.SetFlag(true);

        var md = new EnumTypeRecord(new ClassIdentifier("Md  "), new ClassIdentifier("BlnM"), new ClassIdentifier(PsdDescriptorConverter.FormatColorSpace(BlendModeKind.Normal))) { };

        var opct = new UnitValue2(new ClassIdentifier("Opct")) { };
        // The percent value 100 becomes opacity 255 once LoadFromLayer reads it.
        opct.SetValue(100f);

        var unitsValueQuadruplets = new List<KeyedStreamBlock>{
        enab,
        present,
        showInDialog,
        md,
        opct };

        // A new Guid string is made on each call, so every default descriptor carries its own
        // identifier.
        unitsValueQuadruplets.AddRange(PatternFill.BuildPatternShapes(StringDecoder.DecodeString(312975148), Color.Black, StringDecoder.DecodeString(312981624), Guid.NewGuid().ToString(), 100, false, new Point(0, 0)));

        return new ClassDefinition(new ClassIdentifier(StringDecoder.DecodeString(312981289)), new ClassIdentifier(StringDecoder.DecodeString(312981289)), "GlwO", unitsValueQuadruplets.ToArray());
    }

    /// <summary>
    /// Load object properties from class structure
    /// </summary>
    /// <param name="classStructure">Source </param>
    public void LoadFromLayer(KeyedStreamBlock classStructure)
    {
        // Replacing the kept structure makes later writes go to the one loaded most recently. A
        // key that is absent leaves the matching property at its current value.
        _classStructure = (ClassDefinition)classStructure;
        foreach (KeyedStreamBlock item in this._classStructure.GetStructures())
        {
            string key = item.GetKeyName().GetClassName();
            switch (key)
            {
                case "enab":
                    {
                        var tmpValue = (BoolRecord)item;
                        this.EffectEnabled = tmpValue.GetFlag();
                        break;
                    }

                case "present":
                    {
                        var tmpValue = (BoolRecord)item;
                        this.Present = tmpValue.GetFlag();
                        break;
                    }

                case "showInDialog":
                    {
                        var tmpValue = (BoolRecord)item;
                        this.ShowInDialog = tmpValue.GetFlag();
                        break;
                    }

                case "Md  ":
                    {
                        var tmpValue = (EnumTypeRecord)item;
                        this.BlendMode = PsdDescriptorConverter.ParseColorSpace(tmpValue);
                        break;
                    }

                case "Opct":
                    {
                        var tmpValue = (UnitValue2)item;
                        // Adding 0.5 before the truncating cast rounds to nearest, with halves
                        // going up. For example, 100 gives 255.5, which becomes 255; 50 gives
                        // 128.0, which becomes 128; and 40 gives 102.5, which becomes 102.
                        this.Opacity = (byte)((tmpValue.GetValue()) * 2.55 + 0.5);
                        break;
                    }

                default:
                    {
                        break;
                    }
            }
        }

        // Pattern descriptors are read from the passed block into the settings after the scalar
        // entries have been loaded.
        PsdDescriptorConverter.ReadDescriptors(this._settings, classStructure);
    }
}
