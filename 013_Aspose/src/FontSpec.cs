/// <summary>
/// Describes a font by size, unit, style, flags, height and family name, with equality and hashing
/// over all six fields. GetRecordSize derives a byte count from height. CreateFont builds an
/// Aspose.Drawing.Font from the fields, falling back to the system default family if creation
/// throws.
/// </summary>
internal sealed class FontSpec : Descriptor
{
    private float fontSize;
    private FontUnitKind unit;
    private FontStyleKind style;
    private uint flags;
    private uint height;
    private string familyName;

    public FontSpec()
    { }

    internal string GetFamilyName()
    {
        return this.familyName;
    }

    internal void SetFamilyName(string value)
    {
        this.familyName = value;
    }

    internal uint GetHeight()
    {
        return this.height;
    }

    internal void SetHeight(uint value)
    {
        this.height = value;
    }

    internal uint GetFlags()
    {
        return this.flags;
    }

    internal void SetFlags(uint value)
    {
        this.flags = value;
    }

    internal FontStyleKind GetStyle()
    {
        return this.style;
    }

    internal void SetStyle(FontStyleKind value)
    {
        this.style = value;
    }

    internal FontUnitKind GetUnit()
    {
        return this.unit;
    }

    internal void SetUnit(FontUnitKind value)
    {
        this.unit = value;
    }

    internal float GetFontSize()
    {
        return this.fontSize;
    }

    internal void SetFontSize(float value)
    {
        this.fontSize = value;
    }

    protected bool IsEqualTo(FontSpec other)
    {
        // float.Equals treats two NaN sizes as equal, which keeps Equals consistent with
        // GetHashCode.
        return this.fontSize.Equals(other.fontSize) && this.unit == other.unit && this.style == other.style && this.flags == other.flags && this.height == other.height && string.Equals(this.familyName, other.familyName);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (this == obj)
        {
            return true;
        }
        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return this.IsEqualTo((FontSpec)obj);
    }

    public override int GetHashCode()
    {
        // Multiplies by 397 and XORs over the same fields that Equals compares; a null family name
        // adds 0.
        return ((((this.fontSize.GetHashCode() * 397 ^ (int)this.unit) * 397 ^ (int)this.style) * 397 ^ (int)this.flags) * 397 ^ (int)this.height) * 397 ^ (this.familyName != null ? this.familyName.GetHashCode() : 0);
    }

    internal override int GetRecordSize()
    {
        // Returns a fixed 24 bytes plus two per unit of height, so height 10 gives 44.
        return 24 + (int)this.height * 2;
    }

    public override string ToString()
    {
        return string.Format(StringTable.d(2013515580), base.ToString(), this.fontSize, this.unit, this.style, this.flags, this.height, this.familyName);
    }

    internal Aspose.Drawing.Font CreateFont()
    {
        Aspose.Drawing.Font font = null;
        try
        {
            // Style and unit are cast by numeric value to the library enums.
            font = FontFactory.CreateFont(this.GetFamilyName(), this.GetFontSize(), (Aspose.Drawing.FontStyle)this.GetStyle(), (Aspose.Drawing.GraphicsUnit)this.GetUnit());
        }
        catch (System.Exception)
        {
            // Any exception triggers a retry with the default family name and the same size, style
            // and unit. A failure in the retry propagates to the caller.
            font = FontFactory.CreateFont(Aspose.Drawing.SystemFonts.DefaultFont.FontFamily.Name, this.GetFontSize(), (Aspose.Drawing.FontStyle)this.GetStyle(), (Aspose.Drawing.GraphicsUnit)this.GetUnit());
        }
        return font;
    }
}
