using System;

/// <summary>
/// Сведения о шрифте.
/// </summary>
internal sealed class FontInfo
{
    /// <summary>
    /// True selects the second of the two suffixes that BuildSyntheticName appends to the generated
    /// identifier.
    /// </summary>
    private bool usesAltFormat;

    private bool hidden;

    private bool locked;

    private EntryTable parent;

    private string[] tags;

    /// <summary>
    /// Имя шрифта.
    /// </summary>
    private string name;

    private string subtitle;

    private string label;

    private string comment;

    private CharMap typeface;

    /// <summary>
    /// Стиль шрифта.
    /// </summary>
    private System.Drawing.FontStyle style;

    /// <summary>
    /// Значение, представляющее размер em-квадрата для шрифта.
    /// </summary>
    private int unitsPerEm;

    /// <summary>
    /// Ascent and descent are summed by GetLineHeight, so both are expected in the same font units.
    /// </summary>
    private int ascent;

    private int descent;

    private int leading;

    private int spacing;

    private int kerning;

    private int width;

    private int xOffset;

    private int yOffset;

    private int advance;

    private int tracking;

    private int stretch;

    private int bias;

    private int skew;

    private int threshold;

    private int margin;

    /// <summary>
    /// Scale is stored and returned here but is not used by ScaleToUnits, which reads only the
    /// scaled flag.
    /// </summary>
    private float scale;

    private ChangeHandler source;

    private byte[] payload;

    private short status;

    private short index;

    private short level;

    private bool scaled;

    /// <summary>
    /// Возвращает имя шрифта.
    /// </summary>
    /// <returns>Имя шрифта.</returns>
    public string GetName()
    {
        return name;
    }

    /// <summary>
    /// Устанавливает имя шрифта.
    /// </summary>
    /// <param name="value">Имя шрифта.</param>
    public void SetName(string value)
    {
        name = value;
    }

    public string GetSubtitle()
    {
        return subtitle;
    }

    public string GetLabel()
    {
        return label;
    }

    public string GetComment()
    {
        return comment;
    }

    /// <summary>
    /// Возращает отображаемое имя шрифта.
    /// </summary>
    /// <returns>Отображаемое имя шрифта.</returns>
    public string GetDisplayText()
    {
        // With no source the display text is null; any source other than FileSource gets a name
        // built from the family name and style.
        if (this.GetSource() == null) return null;
        if (!(this.GetSource() is FileSource)) return this.BuildSyntheticName();
        return ((FileSource)(object)this.GetSource()).Path();
    }

    public CharMap GetTypeface()
    {
        return typeface;
    }

    public void SetTypeface(CharMap value)
    {
        typeface = value;
    }

    /// <summary>
    /// Возвращает стиль шрифта.
    /// </summary>
    /// <returns>Стиль шрифта.</returns>
    public System.Drawing.FontStyle GetStyle()
    {
        return style;
    }

    /// <summary>
    /// Устанавливает стиль шрифта.
    /// </summary>
    /// <param name="value">Стиль шрифта.</param>
    public void SetStyle(System.Drawing.FontStyle value)
    {
        style = value;
    }

    /// <summary>
    /// Возвращает значение, представляющее размер em-квадрата для шрифта.
    /// </summary>
    /// <returns>Значение, представляющее размер em-квадрата для шрифта.</returns>
    public int GetUnitsPerEm()
    {
        return unitsPerEm;
    }

    /// <summary>
    /// Устанавливает значение, представляющее размер em-квадрата для шрифта.
    /// </summary>
    /// <param name="value">Размер em-квадрата для шрифта.</param>
    public void SetUnitsPerEm(int value)
    {
        unitsPerEm = value;
    }

    public int GetAscent()
    {
        return ascent;
    }

    public void SetAscent(int value)
    {
        ascent = value;
    }

    public int GetDescent()
    {
        return descent;
    }

    public void SetDescent(int value)
    {
        descent = value;
    }

    /// <summary>
    /// Возвращает сумму значений подъема и спуска.
    /// </summary>
    /// <returns>Сумма значений подъема и спуска.</returns>
    public int GetLineHeight()
    {
        // The sum is in font units, not points; pass it through ScaleToUnits to get a size for a
        // given font size.
        return ascent + descent;
    }

    public int GetLeading()
    {
        return leading;
    }

    public void SetLeading(int value)
    {
        leading = value;
    }

    public int GetSpacing()
    {
        return spacing;
    }

    public void SetSpacing(int value)
    {
        spacing = value;
    }

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public int GetXOffset()
    {
        return xOffset;
    }

    public void SetXOffset(int value)
    {
        xOffset = value;
    }

    public int GetYOffset()
    {
        return yOffset;
    }

    public void SetYOffset(int value)
    {
        yOffset = value;
    }

    public int GetAdvance()
    {
        return advance;
    }

    public void SetAdvance(int value)
    {
        advance = value;
    }

    public int GetKerning()
    {
        return kerning;
    }

    public void SetKerning(int value)
    {
        kerning = value;
    }

    public int GetTracking()
    {
        return tracking;
    }

    public void SetTracking(int value)
    {
        tracking = value;
    }

    public int GetStretch()
    {
        return stretch;
    }

    public void SetStretch(int value)
    {
        stretch = value;
    }

    public int GetBias()
    {
        return bias;
    }

    public void SetBias(int value)
    {
        bias = value;
    }

    public int GetSkew()
    {
        return skew;
    }

    public void SetSkew(int value)
    {
        skew = value;
    }

    public int GetThreshold()
    {
        return threshold;
    }

    public void SetThreshold(int value)
    {
        threshold = value;
    }

    public int GetMargin()
    {
        return margin;
    }

    public void SetMargin(int value)
    {
        margin = value;
    }

    public float GetScale()
    {
        return scale;
    }

    public void SetScale(float value)
    {
        scale = value;
    }

    public bool IsScaled()
    {
        return scaled;
    }

    public void SetScaled(bool value)
    {
        scaled = value;
    }

    /// <summary>
    /// Возвращает ширину строки по ширине всех ее символов.
    /// </summary>
    /// <param name="text">Измеряемая строка.</param>
    /// <param name="fontSize">Размер шрифта.</param>
    /// <returns>Ширина строки по ширине всех ее символов.</returns>
    public float MeasureWidth(string text, float fontSize)
    {
        return MeasureSpan(text, 0, text.Length, fontSize);
    }

    /// <summary>
    /// Возвращает ширину части строки по ширине ее символов.
    /// </summary>
    /// <param name="text">Измеряемая строка.</param>
    /// <param name="start">Начальная позиция измеряемой строки.</param>
    /// <param name="length">Длина измеряемой строки.</param>
    /// <param name="fontSize">Размер шрифта.</param>
    /// <returns>Ширина части строки по ширине ее символов.</returns>
    public float MeasureSpan(string text, int start, int length, float fontSize)
    {
        // The end is clamped to the text length, so an overlong length measures up to the end of
        // the string; a negative start still throws.
        int end = start + length;
        if (end > text.Length)
            end = text.Length;
        int total = 0;
        for (int i = start; i < end; i++)
            total += GetCharWidth(text[i]);
        // Widths are summed as integers in font units and scaled once, so rounding happens only at
        // the end.
        return ScaleToUnits(total, fontSize, true);
    }

    /// <summary>
    /// Возвращает ширину одного символа.
    /// </summary>
    /// <param name="symbol">Символ, ширину которого необходимо измерить.</param>
    /// <param name="fontSize">Размер шрифта, необходимый для расчета.</param>
    /// <returns>Ширина символа.</returns>
    public float MeasureChar(char symbol, float fontSize)
    {
        return ScaleToUnits((float)this.GetCharWidth(symbol), fontSize, true);
    }

    private int GetCharWidth(char symbol)
    {
        // The width is the second value of the glyph record that the typeface returns for the
        // character.
        GlyphRecord record = this.typeface.tuh(symbol);
        return record.GetSecondValue();
    }

    /// <summary>
    /// Производит пересчет значения под указанный размер шрифта.
    /// </summary>
    /// <param name="value">Значение для пересчета.</param>
    /// <param name="fontSize">Размер шрифта.</param>
    /// <param name="useFixedEm">Использовать размер em-квадрата 1000 для масштабированного шрифта.</param>
    /// <returns>Пересчитанное значение.</returns>
    public float ScaleToUnits(float value, float fontSize, bool useFixedEm)
    {
        // The result is value * fontSize / unitsPerEm; with 2048 units per em, 1024 units at size
        // 12 give 6. A zero unitsPerEm gives an infinite ratio and a result of 0.
        var ratio = (float)this.GetUnitsPerEm() / fontSize;
        // For a scaled font the em is taken as 1000 only when useFixedEm is set: 500 units at size
        // 12 then give 6.
        if (this.scaled)
            if (useFixedEm)
                ratio = 1000f / fontSize;
        return value / ratio;
    }

    /// <summary>
    /// Устанавливает имена шрифта из каталога строк.
    /// </summary>
    /// <param name="catalog">Каталог строк шрифта.</param>
    public void Load(StringCatalog catalog)
    {
        // Family, subfamily and full name are read as required names, the PostScript name as a
        // default name, and every family-name value becomes a tag for ContainsTag.
        this.name = catalog.GetRequiredName(NameKind.FontFamily);
        this.subtitle = catalog.GetRequiredName(NameKind.FontSubfamily);
        this.label = catalog.GetRequiredName(NameKind.FullName);
        this.comment = catalog.GetDefaultName(NameKind.PostScriptName);
        this.tags = catalog.GetAllValues(NameKind.FontFamily);
    }

    /// <summary>
    /// Возвращает признак, показывающий, что среди значений шрифта есть подходящее.
    /// </summary>
    /// <param name="tag">Значение для проверки.</param>
    /// <returns>True - если значение найдено; в противном случае - false.</returns>
    public bool ContainsTag(string tag)
    {
        // Tags are set only by Load, so calling this before Load throws on a null array.
        foreach (string item in tags)
            if (StringUtil.aukx(item, tag))
                return true;
        return false;
    }

    internal EntryTable GetParent()
    {
        return parent;
    }

    internal void SetParent(EntryTable value)
    {
        parent = value;
    }

    internal bool IsLocked()
    {
        return locked;
    }

    internal void SetLocked(bool value)
    {
        locked = value;
    }

    internal bool UsesAltFormat()
    {
        return usesAltFormat;
    }

    internal void SetUsesAltFormat(bool value)
    {
        usesAltFormat = value;
    }

    internal bool IsHidden()
    {
        return hidden;
    }

    internal void SetHidden(bool value)
    {
        hidden = value;
    }

    public ChangeHandler GetSource()
    {
        return source;
    }

    public void SetSource(ChangeHandler value)
    {
        source = value;
    }

    public bool IsParentReady()
    {
        // Throws when no parent table has been set.
        return this.parent.HasEntries();
    }

    public byte[] GetPayload()
    {
        return payload;
    }

    public void SetPayload(byte[] value)
    {
        payload = value;
    }

    public short GetStatus()
    {
        return status;
    }

    public void SetStatus(short value)
    {
        status = value;
    }

    private string BuildSyntheticName()
    {
        // The first four bytes hold the name's hash code and the next four the style; the
        // remaining eight stay zero. The same name and style therefore always give the same
        // identifier within one process.
        var buffer = new byte[16];
        StringUtil.aiae(GetName().GetHashCode(), buffer, 0);
        StringUtil.aiae((int)GetStyle(), buffer, 4);
        Guid id = new Guid(buffer);
        string idText = id.ToString(StringTable.DecodeString(2109498448));
        string suffix = usesAltFormat ? StringTable.DecodeString(2109587622) : StringTable.DecodeString(2109587640);
        return string.Format(StringTable.DecodeString(2109715938), idText, suffix);
    }

    public short GetLevel()
    {
        return level;
    }

    public void SetLevel(short value)
    {
        level = value;
    }

    public short GetIndex()
    {
        return index;
    }

    public void SetIndex(short value)
    {
        index = value;
    }
}
