using System;
using System.Collections.Generic;

/// <summary>
/// Builds a font from a typeface, filling in its names, metrics and glyphs.
/// </summary>
internal sealed class StyleBuilder : FontBuilderBase
{
    /// <summary>
    /// The typeface the font is built from.
    /// </summary>
    private FontTypeface typeface;

    /// <summary>
    /// Initializes a new instance of the <see cref="StyleBuilder"/> class.
    /// </summary>
    /// <param name="document">The source document.</param>
    public StyleBuilder(DocumentBase document) : base(document)
    {
        typeface = awil as FontTypeface;
    }

    /// <summary>
    /// Builds the font.
    /// </summary>
    /// <returns>The built <see cref="TrueTypeFont"/>.</returns>
    public override TrueTypeFont Build()
    {
        TrueTypeFont font = this.CreateFont();
        this.ApplyNames(font);
        this.ApplyMetrics(font);
        this.AddGlyphs(font);
        return font;
    }

    /// <summary>
    /// Applies the typeface bounds to the font.
    /// </summary>
    /// <param name="font">The font.</param>
    protected override void ApplyMetrics(TrueTypeFont font)
    {
        base.ApplyMetrics(font);
        if (!(typeface is StreamDocument))
        {
            BoundsBox bounds = typeface.GetStyle().GetShape();
            font.GetTableDirectory().cgys().bkpw((short)bounds.GetLeft());
            font.GetTableDirectory().cgys().bkqa((short)bounds.GetRight());
            font.GetTableDirectory().cgys().bkpy((short)bounds.GetTop());
            font.GetTableDirectory().cgys().bkqc((short)bounds.GetBottom());
        }
    }

    /// <summary>
    /// Copies the full name and the family name into the font name table.
    /// </summary>
    /// <param name="font">The font.</param>
    private void ApplyNames(TrueTypeFont font)
    {
        if (typeface is StreamDocument)
        {
            return;
        }

        if (typeface.GetFontData() == null || typeface.GetFontData().dbtd() == null)
        {
            return;
        }

        ExportOptionsData data = typeface.GetFontData().dbtd();
        if (!string.IsNullOrEmpty(data.GetSubject()))
        {
            font.GetTableDirectory().cgyu().SetName(FontNameTable.NameId.FullName, data.GetSubject());
        }

        if (!string.IsNullOrEmpty(data.GetKeywords()))
        {
            font.GetTableDirectory().cgyu().SetName(FontNameTable.NameId.FontFamily, data.GetKeywords());
        }
    }

    /// <summary>
    /// Registers the default glyph and one glyph per mapped name.
    /// </summary>
    /// <param name="font">The font.</param>
    private void AddGlyphs(TrueTypeFont font)
    {
        CharacterMap map = typeface.GetCreator() as CharacterMap;
        CodeTable codes = map.GetCodeToNameMap();
        SortedDictionary<string, string> addedNames = new SortedDictionary<string, string>();
        Drawable defaultGlyph = this.FindDefaultGlyph(codes, font);
        if (defaultGlyph == null)
        {
            IGeometryCalculator style = typeface.GetStyle();
            BoundsBox bounds = style.GetShape();
            ushort width = bounds.GetRight() > 0d ? (ushort)(bounds.GetRight() - 1d) : (ushort)0;
            if (width > style.GetFlags())
            {
                width = (ushort)style.GetFlags();
            }

            if (width == 0)
            {
                width = 600;
            }

            ushort height = bounds.GetBottom() > 0d ? (ushort)(bounds.GetBottom() - 1d) : (ushort)style.GetFlags();
            defaultGlyph = FontUtilities.attb(width, height);
        }

        font.GetTableDirectory().cgza().cxka();
        font.RegisterGlyph(defaultGlyph);
        addedNames.Add(Label.GetDefault().GetText(), Label.GetDefault().GetText());
        foreach (int code in codes.Keys)
        {
            string name = codes[code];
            if (!addedNames.ContainsKey(name))
            {
                ValueObjectBase label = new Label(name);
                Drawable glyph = this.GetGlyph(label, font);
                if (glyph != null)
                {
                    ushort glyphIndex = font.RegisterGlyph(glyph);
                    uint handle = map.Add(label);
                    font.GetCreator().Remap(glyphIndex, (ushort)handle);
                    addedNames.Add(name, name);
                }
            }
        }
    }

    /// <summary>
    /// Finds the glyph for the default label among the mapped names.
    /// </summary>
    /// <param name="codes">The code to name map.</param>
    /// <param name="font">The font.</param>
    /// <returns>The default glyph, or <c>null</c> if none is mapped.</returns>
    private Drawable FindDefaultGlyph(CodeTable codes, TrueTypeFont font)
    {
        foreach (int code in codes.Keys)
        {
            string name = codes[code];
            ValueObjectBase label = new Label(name);
            if (label.Equals(Label.GetDefault()))
            {
                return this.GetGlyph(label, font);
            }
        }

        return null;
    }
}
