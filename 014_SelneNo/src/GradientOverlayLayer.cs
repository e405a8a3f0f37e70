/*
 * Represents a gradient overlay layer effect backed by a descriptor ClassDefinition.
 * LoadFromDocument reads the effect's fields from the descriptor's keyed records. SaveToDocument
 * writes them back, and it also runs whenever the GradientFill settings raise their change event,
 * so settings edits reach the descriptor straight away. ApplyBlend renders the gradient where the
 * pixel rectangle meets the layer, composites it over the pixels with this effect's blend mode and
 * opacity, and returns a copy of the affected region.
 */
using System;
using System.Collections.Generic;
using SelneNo;

[TagAttribute]
internal sealed class GradientOverlayLayer : EffectDescriptor
{
    /// <summary>
    /// Stays true unless a loaded descriptor has the matching record.
    /// </summary>
    private bool effectEnabled = true;
    private BlendModeKind blendMode;
    private byte opacity;
    private bool present;
    private bool showInDialog;
    private ClassDefinition descriptor;
    private GradientFill settings;

    /// <summary>
    /// The handler is attached before loading, so any change event raised while ReadDescriptors
    /// fills the settings triggers SaveToDocument.
    /// </summary>
    public GradientOverlayLayer(KeyedStreamBlock layerInfoItem)
    {
        this.descriptor = (ClassDefinition)layerInfoItem;
        this.settings = new GradientFill();
        this.settings.AddChangedHandler(new EventHandler(this.OnSettingsChanged));
        this.LoadFromDocument(layerInfoItem);
    }

    public GradientFill Settings
    {
        get
        {
            return this.settings;
        }
        // Assigning a new GradientFill does not attach OnSettingsChanged to it.
        set
        {
            this.settings = value;
        }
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
            return LayerEffectType.GradientOverlay;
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

    /// <summary>
    /// When RenderRegion hands back the input array, meaning there is no overlap, blending is
    /// skipped. In either case the returned array is a copy of pixels over the returned rectangle.
    /// </summary>
    public Pair<int[], Rectangle> ApplyBlend(int[] pixels, PsdLayerEffects layer, Rectangle pixelsRect, Point offset, Point origin, PsdLayer image)
    {
        Pair<int[], Rectangle> pair = this.RenderRegion(pixels, layer, pixelsRect, offset, origin, image);
        if (pair.First() != pixels)
        {
            PixelCompositor.BlendPixels(pixels, pixelsRect, pair.First(), pair.Second(), this.BlendMode, this.Opacity);
        }
        pair = new Pair<int[], Rectangle>(PixelCompositor.CopyRegion(pixels, pixelsRect, pair.Second()), pair.Second());
        return pair;
    }

    public Pair<int[], Rectangle> RenderRegion(int[] pixels, PsdLayerEffects layer, Rectangle pixelsRect, Point offset, Point origin, PsdLayer image)
    {
        // Sized for the whole layer, but only the first intersection.Width * intersection.Height
        // entries are written. A 10x5 overlap fills indices 0 to 49.
        int[] result = new int[image.Width * image.Height];
        Rectangle intersection = Rectangle.Intersect(pixelsRect, new Rectangle(image.GetLeft(), image.GetTop(), image.Width, image.Height));
        if (intersection.IsEmpty)
        {
            return new Pair<int[], Rectangle>(pixels, pixelsRect);
        }
        using (CachedRasterImage2 canvas = new CachedRasterImage2(image, pixelsRect.Width, pixelsRect.Height))
        {
            // With AlignWithLayer the gradient spans the layer's own rectangle; otherwise it spans
            // the pixel rectangle. The canvas itself is the size of the pixel rectangle.
            Rectangle fillRect = this.Settings.AlignWithLayer ? image.GetRectangle() : pixelsRect;
            new PixelBufferRowSaver(canvas, fillRect, this.Settings).Save(fillRect);
            for (int x = intersection.Left; x < intersection.Right; x++)
            {
                int sourceX = x - pixelsRect.Left;
                int targetX = x - intersection.Left;
                for (int y = intersection.Top; y < intersection.Bottom; y++)
                {
                    int sourceY = y - pixelsRect.Top;
                    int argb = canvas.GetPixel(sourceX, sourceY).ToArgb();
                    int sourceIndex = sourceX + sourceY * pixelsRect.Width;
                    int targetIndex = targetX + (y - intersection.Top) * intersection.Width;
                    // Keeps the source pixel's alpha and takes red, green and blue from the
                    // gradient. A source 0x80xxxxxx over gradient 0xFF112233 gives 0x80112233.
                    result[targetIndex] = ((pixels[sourceIndex] >> 24 & 255) << 24 | (argb >> 16 & 255) << 16 | (argb >> 8 & 255) << 8 | (argb & 255));
                }
            }
        }
        return new Pair<int[], Rectangle>(result, intersection);
    }

    /// <summary>
    /// Only records already present in the descriptor are updated; a missing key is not added.
    /// Opacity 0 to 255 becomes a percentage, so 128 is stored as about 50.196. The gradient
    /// settings are written last.
    /// </summary>
    public void SaveToDocument()
    {
        foreach (KeyedStreamBlock item in this.descriptor.GetStructures())
        {
            string key = item.GetKeyName().GetClassName();
            if (key == StringDecoder.DecodeString(312980045))
            {
                ((BoolRecord)item).SetFlag(this.EffectEnabled);
            }
            else if (key == StringDecoder.DecodeString(312980032))
            {
                ((BoolRecord)item).SetFlag(this.Present);
            }
            else if (key == StringDecoder.DecodeString(312980050))
            {
                ((BoolRecord)item).SetFlag(this.ShowInDialog);
            }
            else if (key == StringDecoder.DecodeString(312980065))
            {
                ((EnumTypeRecord)item).SetEnumName(new ClassIdentifier(PsdDescriptorConverter.FormatColorSpace(this.BlendMode)));
            }
            else if (key == StringDecoder.DecodeString(312980267))
            {
                ((UnitValue2)item).SetValue((double)this.Opacity / 255.0 * 100.0);
            }
        }
        PsdDescriptorConverter.WriteDescriptors(this.Settings, this.descriptor);
    }

    /// <summary>
    /// Builds a descriptor with the enabled, present and dialog flags set to true, Normal blend
    /// mode, a black RGB color descriptor, 100 percent opacity, and then the default gradient fill
    /// records. Both class identifiers use the same decoded key.
    /// </summary>
    internal static ClassDefinition CreateDefaultLayer()
    {
        BoolRecord enabled = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980045)));
        enabled.SetFlag(true);
        BoolRecord present = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980032)));
        present.SetFlag(true);
        BoolRecord showInDialog = new BoolRecord(new ClassIdentifier(StringDecoder.DecodeString(312980050)));
        showInDialog.SetFlag(true);
        EnumTypeRecord blendMode = new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312980065)), new ClassIdentifier(StringDecoder.DecodeString(312980084)), new ClassIdentifier(PsdDescriptorConverter.FormatColorSpace(BlendModeKind.Normal)));
        ClassDefinition color = PsdDescriptorConverter.CreateRgbDescriptor(0, 0, 0);
        UnitValue2 opacity = new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312980267)));
        opacity.SetValue(100.0);
        List<KeyedStreamBlock> list = new List<KeyedStreamBlock>
        {
            enabled,
            present,
            showInDialog,
            blendMode,
            color,
            opacity
        };
        list.AddRange(GradientFill.CreateDefaultLayers());
        return new ClassDefinition(new ClassIdentifier(StringDecoder.DecodeString(312980150)), new ClassIdentifier(StringDecoder.DecodeString(312980150)), StringDecoder.DecodeString(312671224), list.ToArray());
    }

    /// <summary>
    /// Pushes every settings change into the descriptor at once.
    /// </summary>
    private void OnSettingsChanged(object sender, EventArgs e)
    {
        this.SaveToDocument();
    }

    /// <summary>
    /// Also replaces the stored descriptor. Records whose key matches none of the five names are
    /// skipped here and left to ReadDescriptors.
    /// </summary>
    public void LoadFromDocument(KeyedStreamBlock layerInfoItem)
    {
        this.descriptor = (ClassDefinition)layerInfoItem;
        foreach (KeyedStreamBlock item in this.descriptor.GetStructures())
        {
            string key = item.GetKeyName().GetClassName();
            if (key == StringDecoder.DecodeString(312980032))
            {
                this.Present = ((BoolRecord)item).GetFlag();
            }
            else if (key == StringDecoder.DecodeString(312980050))
            {
                this.ShowInDialog = ((BoolRecord)item).GetFlag();
            }
            else if (key == StringDecoder.DecodeString(312980065))
            {
                this.BlendMode = PsdDescriptorConverter.ParseColorSpace((EnumTypeRecord)item);
            }
            else if (key == StringDecoder.DecodeString(312980267))
            {
                // Converts a percentage to a byte with rounding: 50 gives 50 * 2.55 + 0.5 = 128.0,
                // which becomes 128. This lets the value saved for 128 (about 50.196) load back as
                // 128.
                this.Opacity = (byte)(((UnitValue2)item).GetValue() * 2.55 + 0.5);
            }
            else if (key == StringDecoder.DecodeString(312980045))
            {
                this.EffectEnabled = ((BoolRecord)item).GetFlag();
            }
        }
        PsdDescriptorConverter.ReadDescriptors(this.settings, layerInfoItem);
    }
}
