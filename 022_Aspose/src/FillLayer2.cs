#pragma warning disable RCS1160 // Abstract type should not have public constructors.
using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Core.Blending;
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;
using Aspose.PSD.FileFormats.Psd.Layers.LayerEffects;

/// <summary>
/// Photoshop native outer glow effect properties
/// </summary>
internal sealed class FillLayer2 : LayerEffect
{
    private BlendMode blendMode;
    private IFillSettings fillSettings;
    private byte opacity;
    private bool visible;
    private bool clipped;
    private int choke;
    private int spread;
    private bool invert;
    private bool useGlobalLight;
    private int size;
    private bool showInPreview;
    private int jitter;
    private int range;
    private int noise;
    private bool enabled = true;
    private byte[] pixelMap = new byte[256];

    /// <summary>
    /// Initializes a new instance of the <see cref="FillLayer2"/> class.
    /// </summary>
    /// <param name="typeToolLayerInfo">The effects layer resource.</param>
    internal FillLayer2(DescriptorStructure typeToolLayerInfo)
#pragma warning disable CS0612 // This call maps to an internal LayerEffectsTypes enum item already declared previously
        : base(typeToolLayerInfo, LayerEffectsTypes.OuterGlow)
#pragma warning restore CS0612 // This call maps to an internal LayerEffectsTypes enum item already declared previously
    {
        // Fields are filled from the descriptor at construction; an "Algn" key makes construction
        // throw.
        this.ReadDescriptor();
    }

    /// <summary>
    /// Gets a value indicating whether this effect enabled.
    /// </summary>
    public override bool IsEnabled()
    {
        return this.enabled;
    }

    /// <summary>
    /// Sets a value indicating whether this effect enabled; enabling also makes it visible.
    /// </summary>
    public override void SetEnabled(bool value)
    {
        // Enabling also sets visible; disabling leaves visibility unchanged.
        this.enabled = value;
        if (value)
        {
            this.SetVisible(true);
        }
    }

    /// <summary>
    /// Gets the blend mode of effect.
    /// </summary>
    public override BlendMode GetBlendMode()
    {
        return this.blendMode;
    }

    /// <summary>
    /// Sets the blend mode of effect.
    /// </summary>
    public override void SetBlendMode(BlendMode value)
    {
        this.blendMode = value;
    }

    /// <summary>
    /// Gets the color or gradient.
    /// </summary>
    public IFillSettings FillSettings()
    {
        return this.fillSettings;
    }

    /// <summary>
    /// Sets the color or gradient.
    /// </summary>
    public void FillSettings(IFillSettings value)
    {
        this.fillSettings = value;
    }

    /// <summary>
    /// Gets the opacity value.
    /// </summary>
    public override byte GetOpacity()
    {
        return this.opacity;
    }

    /// <summary>
    /// Sets the opacity value.
    /// </summary>
    public override void SetOpacity(byte value)
    {
        this.opacity = value;
    }

    /// <summary>
    /// Gets a value indicating whether this effect is visible.
    /// </summary>
    public override bool IsVisible()
    {
        return this.visible;
    }

    /// <summary>
    /// Sets a value indicating whether this effect is visible.
    /// </summary>
    public override void SetVisible(bool value)
    {
        this.visible = value;
    }

    /// <summary>
    /// Gets a value indicating whether this effect is clipped.
    /// </summary>
    public override bool IsClipped()
    {
        return this.clipped;
    }

    /// <summary>
    /// Sets a value indicating whether this effect is clipped.
    /// </summary>
    public override void SetClipped(bool value)
    {
        this.clipped = value;
    }

    /// <summary>
    /// Gets the choke.
    /// </summary>
    public int Choke()
    {
        return this.choke;
    }

    /// <summary>
    /// Sets the choke.
    /// </summary>
    public void SetChoke(int value)
    {
        this.choke = value;
    }

    /// <summary>
    /// Gets the spread.
    /// </summary>
    public int Spread()
    {
        return this.spread;
    }

    /// <summary>
    /// Sets the spread.
    /// </summary>
    public void SetSpread(int value)
    {
        this.spread = value;
    }

    /// <summary>
    /// Gets a value indicating whether the effect is inverted.
    /// </summary>
    public bool Invert()
    {
        return this.invert;
    }

    /// <summary>
    /// Sets a value indicating whether the effect is inverted.
    /// </summary>
    public void SetInvert(bool value)
    {
        this.invert = value;
    }

    /// <summary>
    /// Gets a value indicating whether global light is used.
    /// </summary>
    public bool UseGlobalLight()
    {
        return this.useGlobalLight;
    }

    /// <summary>
    /// Sets a value indicating whether global light is used.
    /// </summary>
    public void SetUseGlobalLight(bool value)
    {
        this.useGlobalLight = value;
    }

    /// <summary>
    /// Gets the size.
    /// </summary>
    public int Size()
    {
        return this.size;
    }

    /// <summary>
    /// Sets the size.
    /// </summary>
    public void SetSize(int value)
    {
        this.size = value;
    }

    /// <summary>
    /// Gets a value indicating whether the effect is shown in preview.
    /// </summary>
    public bool ShowInPreview()
    {
        return this.showInPreview;
    }

    /// <summary>
    /// Sets a value indicating whether the effect is shown in preview.
    /// </summary>
    public void SetShowInPreview(bool value)
    {
        this.showInPreview = value;
    }

    /// <summary>
    /// Gets the jitter value.
    /// </summary>
    public int Jitter()
    {
        return this.jitter;
    }

    /// <summary>
    /// Sets the jitter value.
    /// </summary>
    public void SetJitter(int value)
    {
        this.jitter = value;
    }

    /// <summary>
    /// Gets the range.
    /// </summary>
    public int Range()
    {
        return this.range;
    }

    /// <summary>
    /// Sets the range.
    /// </summary>
    public void SetRange(int value)
    {
        this.range = value;
    }

    /// <summary>
    /// Gets the noise.
    /// </summary>
    public int Noise()
    {
        return this.noise;
    }

    /// <summary>
    /// Sets the noise.
    /// </summary>
    public void SetNoise(int value)
    {
        this.noise = value;
    }

    public byte[] GetPixelMap()
    {
        return this.pixelMap;
    }

    /// <summary>
    /// Sets the color table.
    /// </summary>
    public void SetPixelMap(byte[] value)
    {
        this.pixelMap = value;
    }

    /// <summary>
    /// Renders the effect for the given pixels.
    /// </summary>
    /// <param name="pixelsData">The source pixels.</param>
    /// <param name="mask">The offset.</param>
    /// <param name="point">The anchor point.</param>
    /// <param name="bounds">The layer snapshot.</param>
    /// <returns>
    /// The processed pixels.
    /// </returns>
    public override PixelsData RenderPixels(PixelsData pixelsData, Point mask, Point point, LayerSnapshot bounds)
    {
        OuterGlowRenderer renderer = new OuterGlowRenderer(this);
        renderer.Source(pixelsData.Pixels);
        renderer.Offset(mask);
        renderer.Anchor(point);
        renderer.SetRegion(pixelsData.Bounds);
        // The renderer takes its source, offset, anchor and region before output, and the result
        // uses the renderer's bounds, not the input bounds.
        return new PixelsData(renderer.Output2(), renderer.Bounds());
    }

    /// <summary>
    /// Sets data to the Type Tool Descriptor.
    /// </summary>
    public override void Descriptor()
    {
        foreach (OSTypeStructure field in this.abot.Structures)
        {
            string str;
            if ((str = field.KeyName.ClassName) == null)
            {
                continue;
            }

            // The key table is built once on first use and cached in a shared static; key order
            // fixes the case numbers below.
            if (TagKeyIndexes.CreatorKeys == null)
            {
                Dictionary<string, int> Dictionary = new Dictionary<string, int>(15);
                Dictionary.Add("enab", 0);
                Dictionary.Add("uglg", 1);
                Dictionary.Add("GlwS", 2);
                Dictionary.Add("GlwT", 3);
                Dictionary.Add("Inpr", 4);
                Dictionary.Add("Ckmt", 5);
                Dictionary.Add("blur", 6);
                Dictionary.Add("glwT", 7);
                Dictionary.Add("AntA", 8);
                Dictionary.Add("GlwI", 9);
                Dictionary.Add("Mrgn", 10);
                Dictionary.Add("Clr ", 11);
                Dictionary.Add("Algn", 12);
                Dictionary.Add("Nose", 13);
                Dictionary.Add("Md  ", 14);

                TagKeyIndexes.CreatorKeys = Dictionary;
            }

            int num;
            if (!TagKeyIndexes.CreatorKeys.TryGetValue(str, out num))
            {
                continue;
            }

            switch (num)
            {
                // Key "enab" holds visibility and "uglg" holds the enabled flag, matching how
                // ReadDescriptor reads them.
                case 0:
                {
                    ((BooleanStructure)field).Value = this.IsVisible();
                    break;
                }

                case 1:
                {
                    ((BooleanStructure)field).Value = this.enabled;
                    break;
                }

                // Write keys match the read keys in ReadDescriptor, so an unchanged effect writes
                // back the values it read.
                case 2:
                {
                    ((UnitStructure)field).Value = this.Range();
                    break;
                }

                case 3:
                {
                    ((UnitStructure)field).Value = this.Noise();
                    break;
                }

                case 4:
                {
                    ((UnitStructure)field).Value = this.Jitter();
                    break;
                }

                case 5:
                {
                    ((UnitStructure)field).Value = this.Spread();
                    break;
                }

                case 6:
                {
                    ((UnitStructure)field).Value = this.Size();
                    break;
                }

                case 7:
                {
                    ((EnumeratedDescriptorStructure)field).EnumName = this.ShowInPreview() ? new ClassID("Iflr") : new ClassID("IFsp");
                    break;
                }

                case 8:
                {
                    ((BooleanStructure)field).Value = this.UseGlobalLight();
                    break;
                }

                case 10:
                {
                    ((EnumeratedDescriptorStructure)field).EnumName = new ClassID(BlendModeConverter.BlendModeName(this.GetBlendMode()));
                    break;
                }

                // This cast needs a color fill; a gradient fill throws InvalidCastException.
                // Channels go to structures 0, 1 and 2 in R, G, B order.
                case 11:
                {
                    DescriptorStructure patterns = (DescriptorStructure)field;
                    ((DoubleStructure)patterns.Structures[0]).Value = ((IColorFillSettings)this.fillSettings).Color.R;
                    ((DoubleStructure)patterns.Structures[1]).Value = ((IColorFillSettings)this.fillSettings).Color.G;
                    ((DoubleStructure)patterns.Structures[2]).Value = ((IColorFillSettings)this.fillSettings).Color.B;
                    break;
                }

                // Opacity is stored as a percentage, e.g. byte 128 gives about 50.2.
                case 13:
                {
                    ((UnitStructure)field).Value = this.opacity / 255.0 * 100;

                    break;
                }

                // Key "Md  " holds the invert flag, the key ReadDescriptor reads it from.
                case 14:
                {
                    ((BooleanStructure)field).Value = this.Invert();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Correct resulting rectangle with effect settings
    /// </summary>
    /// <param name="rect">Base image rectangle</param>
    /// <param name="margin">Effect margin</param>
    /// <returns>Corrected rectangle</returns>
    public override Rectangle ComputeBounds(Rectangle rect, int margin)
    {
        // Bounds grow by the spread; the margin argument is not used.
        return LayerEffect.InflateBounds(rect, this.Spread());
    }

    private void ReadDescriptor()
    {
        DescriptorStructure typeToolLayerInfo = this.abot;

        for (int i = 0; i < typeToolLayerInfo.Structures.Length; i++)
        {
            OSTypeStructure tool = typeToolLayerInfo.Structures[i];
            if (tool.KeyName.ClassName.Equals("Mrgn"))
            {
                // Blend mode.
                EnumeratedDescriptorStructure blendModeStructure = (EnumeratedDescriptorStructure)tool;
                this.SetBlendMode(BlendModeDecoder.kgy(blendModeStructure));
            }
            else if (tool.KeyName.ClassName.Equals("Algn"))
            {
                throw new Exception("The property 'Alignment' is not supported!");
            }
            else if (tool.KeyName.ClassName.Equals("Clr "))
            {
                // Color.
                ColorFillSettings paint_black = new ColorFillSettings();
                paint_black.Color = BlendModeDecoder.kgy((DescriptorStructure)tool);
                this.FillSettings(paint_black);
            }
            else if (tool.KeyName.ClassName.Equals("Nose"))
            {
                // Opacity.
                UnitStructure return_dataEFFE_p = (UnitStructure)tool;
                // Percent to byte with rounding, e.g. 50 gives (byte)(128.0) = 128 and 100 gives
                // 255.5, cast to 255.
                this.SetOpacity((byte)(return_dataEFFE_p.Value * 2.55 + 0.5));
            }
            else if (tool.KeyName.ClassName.Equals("GlwT"))
            {
                UnitStructure return_dataEFFE_p = (UnitStructure)tool;
                this.SetNoise((int)return_dataEFFE_p.Value);
            }
            else if (tool.KeyName.ClassName.Equals("Inpr"))
            {
                UnitStructure return_dataEFFE_p = (UnitStructure)tool;
                this.SetJitter((int)return_dataEFFE_p.Value);
            }
            else if (tool.KeyName.ClassName.Equals("Ckmt"))
            {
                UnitStructure expand_data_EFFEglow = (UnitStructure)tool;
                this.SetSpread((int)expand_data_EFFEglow.Value);
            }
            else if (tool.KeyName.ClassName.Equals("blur"))
            {
                UnitStructure return_dataEFFE_p = (UnitStructure)tool;
                this.SetSize((int)return_dataEFFE_p.Value);
            }
            else if (tool.KeyName.ClassName.Equals("GlwS"))
            {
                UnitStructure expand_data_EFFEglow = (UnitStructure)tool;
                this.SetRange((int)expand_data_EFFEglow.Value);
            }
            else if (tool.KeyName.ClassName.Equals("AntA"))
            {
                BooleanStructure return_dataEFFE_p = (BooleanStructure)tool;
                this.SetUseGlobalLight(return_dataEFFE_p.Value);
            }
            else if (tool.KeyName.ClassName.Equals("uglg"))
            {
                // Enabled.
                BooleanStructure return_dataEFFE_p = (BooleanStructure)tool;
                // SetEnabled(true) also sets visible, so an "enab" key read earlier can be
                // overridden; key order in the descriptor matters.
                this.SetEnabled(return_dataEFFE_p.Value);
            }
            else if (tool.KeyName.ClassName.Equals("glwT"))
            {
                EnumeratedDescriptorStructure expand_data_EFFE = (EnumeratedDescriptorStructure)tool;
                this.SetShowInPreview(expand_data_EFFE.EnumName != null && expand_data_EFFE.EnumName.ClassName.Equals("Iflr"));
            }
            else if (tool.KeyName.ClassName.Equals("enab"))
            {
                // Visible.
                BooleanStructure return_dataEFFE_p = (BooleanStructure)tool;
                this.SetVisible(return_dataEFFE_p.Value);
            }
            else if (tool.KeyName.ClassName.Equals("Md  "))
            {
                BooleanStructure return_dataEFFE_p = (BooleanStructure)tool;
                this.SetInvert(return_dataEFFE_p.Value);
            }
            else if (tool.KeyName.ClassName.Equals("GlwI"))
            {
                // Gradient.
                DescriptorStructure layer_mask_influence = (DescriptorStructure)tool;
                foreach (OSTypeStructure id in layer_mask_influence.Structures)
                {
                    if (id.KeyName.ClassName.Equals("Grad"))
                    {
                        ListStructure type1 = (ListStructure)id;
                        // Up to 256 stops are gathered; further "Clrt" entries are ignored.
                        byte[] prSpread = new byte[256];
                        byte[] prChoke = new byte[256];
                        byte[] prRandom = new byte[256];

                        int i1 = 0;
                        for (int k = 0; (k < type1.Types.Length) && (i1 < 256); k++)
                        {
                            DescriptorStructure type2 = type1.Types[k] as DescriptorStructure;
                            if ((type2 != null) && (type2.ClassID != null) && type2.ClassID.ClassName.Equals("Clrt"))
                            {
                                byte spreadValue = 0;
                                byte chokeValue = 0;
                                byte randomValue = 0;
                                for (int j = 0; j < type2.Structures.Length; j++)
                                {
                                    OSTypeStructure field = type2.Structures[j];
                                    if (field.KeyName.ClassName.Equals("Lctn"))
                                    {
                                        spreadValue = ClampToByte(((DoubleStructure)field).Value);
                                    }
                                    else if (field.KeyName.ClassName.Equals("Mdpn"))
                                    {
                                        chokeValue = ClampToByte(((DoubleStructure)field).Value);
                                    }
                                    else if (field.KeyName.ClassName.Equals("Type"))
                                    {
                                        // A true "Type" flag stores 0 and false stores 1.
                                        randomValue = (byte)(((BooleanStructure)field).Value ? 0 : 1);
                                    }
                                }

                                prSpread[i1] = spreadValue;
                                prChoke[i1] = chokeValue;
                                prRandom[i1] = randomValue;
                                i1++;
                            }
                        }

                        // The pixel map changes only when at least one stop was found; the writer
                        // may replace the array through the ref argument.
                        if (i1 > 0)
                        {
                            byte[] colorTable = this.GetPixelMap();
                            ColorTableWriter.afrt(ref colorTable, i1, prSpread, prChoke, prRandom);
                            this.SetPixelMap(colorTable);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rounds half up into 0..255, e.g. 12.5 gives 13 and -4 gives 0.
    /// </summary>
    private static byte ClampToByte(double arg0)
    {
        if (arg0 <= 0)
        {
            return 0;
        }

        if (arg0 >= 255)
        {
            return 255;
        }

        return (byte)(arg0 + 0.5);
    }
}
