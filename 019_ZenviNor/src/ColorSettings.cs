/*
 * Holds a fixed set of ten named entries in a dictionary keyed by each entry header's name: six
 * integer records, an enabled flag block, a tint block holding red, green and blue scale records,
 * an offset integer and a label. The constructor builds every entry and then sets the defaults.
 * Every getter and setter afterwards looks its entry up by key and casts it to its expected type,
 * and the setters check ranges before storing. RegisterEntry swaps in entries read elsewhere, but
 * only when the key and the type match. WriteBody then writes the header, a class name and every
 * entry in keyOrder, and pads the result.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

[StringValue]
internal sealed class ColorSettings : BinaryBlockRecord
{
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetSize()
    {
        return 1651275624;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetFlags()
    {
        return 4;
    }

    public ColorSettings()
    {
        // Has to run before the setters: they index entries directly, and the dictionary indexer
        // throws while a key is absent.
        this.InitializeEntries();
        this.SetBrightness(40);
        this.SetContrast(60);
        this.SetSaturation(40);
        this.SetSharpness(60);
        this.SetGamma(20);
        this.SetTint(80);
        this.SetEnabled(false);
        this.SetOffset(0);
        this.SetLabel(ResourceStrings2.GetString(-923396490));
    }

    public int GetBrightness()
    {
        return ((IntegerRecord)this.entries[ResourceStrings2.GetString(-923670898)]).GetValue();
    }

    public void SetBrightness(int value)
    {
        // The bound is -200 to 300 inclusive, and SetContrast, SetSaturation, SetSharpness,
        // SetGamma and SetTint use the same bound.
        if (value < -200 || value > 300)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923667731), ResourceStrings2.GetString(-923667726));
        }
        ((IntegerRecord)this.entries[ResourceStrings2.GetString(-923670898)]).SetValue(value);
    }

    public int GetContrast()
    {
        return ((IntegerRecord)this.entries[ResourceStrings2.GetString(-923668149)]).GetValue();
    }

    public void SetContrast(int value)
    {
        if (value < -200 || value > 300)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923667794), ResourceStrings2.GetString(-923667789));
        }
        ((IntegerRecord)this.entries[ResourceStrings2.GetString(-923668149)]).SetValue(value);
    }

    public int GetSaturation()
    {
        return ((IntegerRecord)this.entries[ResourceStrings2.GetString(-923670893)]).GetValue();
    }

    public void SetSaturation(int value)
    {
        if (value < -200 || value > 300)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923667860), ResourceStrings2.GetString(-923667855));
        }
        ((IntegerRecord)this.entries[ResourceStrings2.GetString(-923670893)]).SetValue(value);
    }

    public int GetSharpness()
    {
        return ((IntegerRecord)this.entries[ResourceStrings2.GetString(-923666404)]).GetValue();
    }

    public void SetSharpness(int value)
    {
        if (value < -200 || value > 300)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923667925), ResourceStrings2.GetString(-923667920));
        }
        ((IntegerRecord)this.entries[ResourceStrings2.GetString(-923666404)]).SetValue(value);
    }

    public int GetGamma()
    {
        return ((IntegerRecord)this.entries[ResourceStrings2.GetString(-923670888)]).GetValue();
    }

    public void SetGamma(int value)
    {
        if (value < -200 || value > 300)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923667477), ResourceStrings2.GetString(-923667472));
        }
        ((IntegerRecord)this.entries[ResourceStrings2.GetString(-923670888)]).SetValue(value);
    }

    public int GetTint()
    {
        return ((IntegerRecord)this.entries[ResourceStrings2.GetString(-923665951)]).GetValue();
    }

    public void SetTint(int value)
    {
        if (value < -200 || value > 300)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923667541), ResourceStrings2.GetString(-923667536));
        }
        ((IntegerRecord)this.entries[ResourceStrings2.GetString(-923665951)]).SetValue(value);
    }

    public bool IsEnabled()
    {
        // Throws InvalidCastException if RegisterEntry could ever store another type under this
        // key, but RegisterEntry's type check prevents that.
        return ((ExtensionBlock)this.entries[ResourceStrings2.GetString(-923668144)]).GetEnabled();
    }

    public void SetEnabled(bool value)
    {
        ((ExtensionBlock)this.entries[ResourceStrings2.GetString(-923668144)]).SetEnabled(value);
    }

    public int GetColorValue()
    {
        // Works from the three scale records in the tint block, not from the integer entries.
        return this.GetPackedColor();
    }

    public void SetColorValue(int value)
    {
        this.SetPackedColor(value);
    }

    public int GetOffset()
    {
        return ((IntegerRecord)this.entries[ResourceStrings2.GetString(-923668174)]).GetValue();
    }

    public void SetOffset(int value)
    {
        // Only negative values are rejected; there is no upper bound.
        if (value < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923667608), ResourceStrings2.GetString(-923667587));
        }
        ((IntegerRecord)this.entries[ResourceStrings2.GetString(-923668174)]).SetValue(value);
    }

    public string GetLabel()
    {
        return ((NamedRecord)this.entries[ResourceStrings2.GetString(-923668209)]).GetLabel();
    }

    public void SetLabel(string value)
    {
        ((NamedRecord)this.entries[ResourceStrings2.GetString(-923668209)]).SetLabel(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int GetCrc()
    {
        // Starts at 22 and adds each non-null entry's record count; for example, counts summing to
        // 30 give Align(52).
        int total = 22;
        if (this.entries != null)
        {
            foreach (ContainerSegment segment in this.entries.Values)
            {
                if (segment != null)
                {
                    total += segment.GetRecordCount();
                }
            }
        }
        return StreamPaddingHelper.Align(total);
    }

    internal double GetRed()
    {
        return this.redScale.GetScale();
    }

    internal void SetRed(double value)
    {
        // 0 to 256 inclusive; the same bound applies to green and blue.
        if (value < 0.0 || value > 256.0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923667658), ResourceStrings2.GetString(-923667653));
        }
        this.redScale.SetScale(value);
    }

    internal double GetGreen()
    {
        return this.greenScale.GetScale();
    }

    internal void SetGreen(double value)
    {
        if (value < 0.0 || value > 256.0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923667215), ResourceStrings2.GetString(-923667258));
        }
        this.greenScale.SetScale(value);
    }

    internal double GetBlue()
    {
        return this.blueScale.GetScale();
    }

    internal void SetBlue(double value)
    {
        if (value < 0.0 || value > 256.0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923667270), ResourceStrings2.GetString(-923667313));
        }
        this.blueScale.SetScale(value);
    }

    public override void WriteBody(StreamContainer stream, int version)
    {
        this.WriteOwnHeader(stream);
        // Captured after the header, so the padding at the end is measured from here.
        long position = stream.Position;
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(16));
        PsdStreamHelper.WriteLengthPrefixedUnicode(stream, ResourceStrings2.GetString(-923292694));
        CadName className = new CadName(ResourceStrings2.GetString(-923330112));
        className.WriteTo(stream);
        // The count is the dictionary's size, and the loop walks keyOrder. Both are ten because
        // InitializeEntries adds all ten keys and RegisterEntry only replaces existing ones.
        stream.Write(BigEndianConverter.Int32ToBigEndianBytes(this.entries.Count));
        foreach (string key in this.keyOrder)
        {
            // Each entry gets the stream through its Load call, in keyOrder order.
            this.entries[key].Load(stream);
        }
        StreamPaddingHelper.PadStream(stream, position);
    }

    internal void RegisterEntry(ContainerSegment segment)
    {
        string key = segment.GetHeader().GetString2();
        // A segment is refused if its key is unknown or if it differs in runtime type from the
        // entry it would replace. The exception message ends with the key.
        if (!this.entries.ContainsKey(key) || this.entries[key].GetType() != segment.GetType())
        {
            throw new FormatException(ResourceStrings2.GetString(-923667388) + key);
        }
        PsdResourceBlock block = segment as PsdResourceBlock;
        if (block != null && key == ResourceStrings2.GetString(-923668190))
        {
            // Rebinds the three scale fields to the incoming block's children, so the color
            // getters read the new values.
            this.ApplyTintDescriptor(block);
        }
        this.entries[key] = segment;
    }

    private void CreateTintColor(double red, double green, double blue)
    {
        // The scale names reuse the keys of keyOrder entries 0, 2 and 4, but the scales live
        // inside the tint block, not directly in entries.
        this.redScale = new ScaleRecord(new CadName(ResourceStrings2.GetString(-923670898)));
        this.redScale.SetScale(red);
        this.greenScale = new ScaleRecord(new CadName(ResourceStrings2.GetString(-923670893)));
        this.greenScale.SetScale(green);
        this.blueScale = new ScaleRecord(new CadName(ResourceStrings2.GetString(-923670888)));
        this.blueScale.SetScale(blue);
        ContainerSegment[] children = new ContainerSegment[]
        {
            this.redScale,
            this.greenScale,
            this.blueScale
        };
        PsdResourceBlock block = new PsdResourceBlock(new CadName(ResourceStrings2.GetString(-923668190)), new CadName(ResourceStrings2.GetString(-923670548)), ResourceStrings2.GetString(-923292694), children);
        // AddEntry throws on a duplicate key, so this can run only once per instance, from
        // InitializeEntries.
        this.AddEntry(block);
    }

    private void ApplyTintDescriptor(PsdResourceBlock block)
    {
        ScaleRecord red = null;
        ScaleRecord green = null;
        ScaleRecord blue = null;
        foreach (ContainerSegment segment in block.GetChildren())
        {
            ScaleRecord scale = segment as ScaleRecord;
            if (scale != null)
            {
                string key = scale.GetHeader().GetString2();
                // If a name appears twice among the children, the later child wins.
                if (key == ResourceStrings2.GetString(-923670898))
                {
                    red = scale;
                }
                else if (key == ResourceStrings2.GetString(-923670893))
                {
                    green = scale;
                }
                else if (key == ResourceStrings2.GetString(-923670888))
                {
                    blue = scale;
                }
            }
        }
        // The check runs before any field is assigned, so a failed block leaves the previous
        // scales and entry untouched.
        if (red == null || green == null || blue == null)
        {
            throw new FormatException(ResourceStrings2.GetString(-923667401) + block.GetNestedData().GetString2());
        }
        this.redScale = red;
        this.greenScale = green;
        this.blueScale = blue;
        this.entries[ResourceStrings2.GetString(-923668190)] = block;
    }

    private int GetPackedColor()
    {
        // Each channel is rounded to a byte, e.g. 211.4 becomes 211, and 256 is held at 255; alpha
        // is always 255.
        byte red = (byte)Math.Min(255.0, Math.Round(this.redScale.GetScale()));
        byte green = (byte)Math.Min(255.0, Math.Round(this.greenScale.GetScale()));
        byte blue = (byte)Math.Min(255.0, Math.Round(this.blueScale.GetScale()));
        return ColorConverter2.PackArgb(red, green, blue, byte.MaxValue);
    }

    private void SetPackedColor(int value)
    {
        byte red;
        byte green;
        byte blue;
        byte alpha;
        // Alpha is unpacked but ignored. Byte channels 0 to 255 always pass the 0 to 256 checks in
        // the setters.
        ColorConverter2.UnpackArgb(value, out red, out green, out blue, out alpha);
        this.SetRed((double)red);
        this.SetGreen((double)green);
        this.SetBlue((double)blue);
    }

    private void InitializeEntries()
    {
        // The first six keyOrder names become integer records; these are the keys used by the
        // brightness through tint accessors.
        for (int i = 0; i < 6; i++)
        {
            string name = this.keyOrder[i];
            this.AddEntry(new IntegerRecord(new CadName(name)));
        }
        this.AddEntry(new ExtensionBlock(new CadName(ResourceStrings2.GetString(-923668144))));
        // Sets the starting tint, so GetColorValue packs 225, 211 and 179 until it is changed.
        this.CreateTintColor(225.0, 211.0, 179.0);
        this.AddEntry(new IntegerRecord(new CadName(ResourceStrings2.GetString(-923668174))));
        NamedRecord labelRecord = new NamedRecord(new CadName(ResourceStrings2.GetString(-923668209)));
        // The constructor replaces this label with another string right away through SetLabel.
        labelRecord.SetLabel(ResourceStrings2.GetString(-923666970));
        this.AddEntry(labelRecord);
    }

    private void AddEntry(ContainerSegment segment)
    {
        // The key is the header's name. Dictionary.Add throws ArgumentException on a repeated key.
        this.entries.Add(segment.GetHeader().GetString2(), segment);
    }

    /// <summary>
    /// Fixes the order in which WriteBody writes the entries; its first six names are also the
    /// integer record keys.
    /// </summary>
    private readonly string[] keyOrder = new string[]
    {
        ResourceStrings2.GetString(-923670898),
        ResourceStrings2.GetString(-923668149),
        ResourceStrings2.GetString(-923670893),
        ResourceStrings2.GetString(-923666404),
        ResourceStrings2.GetString(-923670888),
        ResourceStrings2.GetString(-923665951),
        ResourceStrings2.GetString(-923668144),
        ResourceStrings2.GetString(-923668190),
        ResourceStrings2.GetString(-923668174),
        ResourceStrings2.GetString(-923668209)
    };

    private readonly Dictionary<string, ContainerSegment> entries = new Dictionary<string, ContainerSegment>(10);

    /// <summary>
    /// Point at the scale children of the current tint block, replaced together by CreateTintColor
    /// or ApplyTintDescriptor.
    /// </summary>
    private ScaleRecord redScale;

    private ScaleRecord greenScale;

    private ScaleRecord blueScale;
}
