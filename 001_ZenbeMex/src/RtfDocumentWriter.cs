/*
 * Writes one set of run font properties as RTF control words through the context's emitter.
 * WriteSection first adds a theme font to the document's font table if needed and builds an lhq
 * formatting object from the properties and the document theme. It then writes that object through
 * FormattingWriter, prepares LayoutContext3, and emits the script font and each listed property.
 * The formatting and style flag set there are shared state read by the private writers, which run
 * only after WriteSection assigns them. Each property key maps to fixed control words, and an
 * unknown key throws.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Fonts;
using ZenbeMex.Themes;

internal sealed class RtfDocumentWriter
{
    /// <summary>
    /// Set by each WriteSection call and read by WriteScriptFont and WriteProperties.
    /// </summary>
    private lhq _formatting;
    /// <summary>
    /// When false, WriteProperties skips property key 50.
    /// </summary>
    private bool _writeStyle;
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly RtfDocumentWriter4 _context;
    private readonly Emitter _emitter;
    private readonly FormattingWriter _formattingWriter;
    private readonly LayoutContext3 _layout;
    /// <summary>
    /// Theme fonts this writer has already added to the document's font table, so a later section
    /// using the same font does not add it again.
    /// </summary>
    private readonly List<FontInfo4> _registeredThemeFonts = new List<FontInfo4>();

    internal RtfDocumentWriter(RtfDocumentWriter4 context)
    {
        _context = context;
        _emitter = context.GetRtfWriter();
        _formattingWriter = new FormattingWriter(context);
        _layout = new LayoutContext3(context);
        _registeredThemeFonts.Clear();
    }

    /// <summary>
    /// Order matters here: _formatting must be built before the writes below and before
    /// WriteScriptFont and WriteProperties, which all read it.
    /// </summary>
    internal void WriteSection(FontProperties properties, bool writeStyle)
    {
        RegisterThemeFont(properties.afhz());
        _formatting = new lhq(properties, _context.GetDocument().fcle());
        _writeStyle = writeStyle;
        // ExportCompactSize picks the compact flag passed to WriteFormatting. It also decides
        // whether the layout is prepared without the formatting or with it.
        if (_context.GetSaveOptions().ExportCompactSize)
        {
            _formattingWriter.WriteFormatting(_formatting, true);
            _layout.chnf();
        }
        else
        {
            _formattingWriter.WriteFormatting(_formatting, false);
            _layout.chnf(_formatting);
        }
        // The script chosen by the layout decides which font from the formatting is written.
        WriteScriptFont(_layout.chni());
        WriteProperties();
    }

    /// <summary>
    /// Does nothing for a null font. Otherwise it writes one of two control words, chosen by
    /// useAlternate, followed by the font's run index from the context.
    /// </summary>
    internal static void WriteFontReference(RtfDocumentWriter4 context, bool useAlternate, FontInfo4 font)
    {
        if (font != null)
        {
            context.GetRtfWriter().cbsk(
                useAlternate ? StringTable2.Lookup(-2076636495) : StringTable2.Lookup(-2076722781),
                context.GetRunFontIndex(font));
        }
    }

    /// <summary>
    /// Only fonts whose eidp() is true are handled. A font is recorded only after a new FontInfo is
    /// added, so if its resolved name is invalid or already in the table, the check runs again on
    /// the next call.
    /// </summary>
    private void RegisterThemeFont(FontInfo4 font)
    {
        if (font.eidp() && !_registeredThemeFonts.Contains(font))
        {
            Theme theme = _context.GetDocument().fcle();
            string fontName = FontInfo4.eidm((object)font, theme);
            if (StringHelper.IsValid(fontName) && _context.GetDocument().FontInfos[fontName] == null)
            {
                FontInfo fontInfo = new FontInfo(fontName);
                fontInfo.Charset = GetThemeCharset(theme);
                _context.GetDocument().FontInfos.fftw(fontInfo);
                _registeredThemeFonts.Add(font);
            }
        }
    }

    /// <summary>
    /// Takes the low byte of the theme value, so 0x0111 and 0x11 both give 17 and map to 128. Any
    /// value other than 17, 18 or 4 maps to 0.
    /// </summary>
    private static int GetThemeCharset(Theme theme)
    {
        switch ((int)theme.fiym().ctmc & 0xFF)
        {
            case 17:
                return 128;
            case 18:
                return 129;
            case 4:
                return 134;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Writes nothing when the formatting has no font for the script. Otherwise it writes the font
    /// reference with useAlternate false and then applies the font's charset.
    /// </summary>
    private void WriteScriptFont(ScriptKind script)
    {
        FontInfo4 font = _formatting.cpov(script);
        if (font != null)
        {
            WriteFontReference(_context, false, font);
            _context.ApplyCharset(font);
        }
    }

    /// <summary>
    /// Each property becomes control words chosen by its integer key. Values cast with (int) must
    /// be boxed ints, or the unboxing throws InvalidCastException. Keys 310 and 45 use
    /// Convert.ToInt32 instead, which accepts other numeric types.
    /// </summary>
    private void WriteProperties()
    {
        foreach (vjd property in _formatting.cppc())
        {
            object value = property.enhb();
            int key = property.enha();
            switch (key)
            {
                case 10:
                    _emitter.cbsk(StringTable2.Lookup(-2076634372));
                    break;
                case 310:
                    _emitter.cbsk(StringTable2.Lookup(-2076633552), Convert.ToInt32(value));
                    break;
                case 120:
                    _emitter.cbsl(StringTable2.Lookup(-2076633568), ((BoolValueWrapper)value).dhmf());
                    break;
                case 290:
                    _emitter.cbsk(StringTable2.Lookup(-2076633508), (int)value);
                    break;
                case 200:
                    // The sign picks the control word and the magnitude is written. So -6 writes
                    // the second word with 6, and 0 writes nothing.
                    int position = (int)value;
                    if (position > 0)
                    {
                        _emitter.cbsk(StringTable2.Lookup(-2076806881), position);
                    }
                    else if (position < 0)
                    {
                        _emitter.cbsk(StringTable2.Lookup(-2076637126), -position);
                    }
                    break;
                case 170:
                    _emitter.cbsl(StringTable2.Lookup(-2076633534), ((BoolValueWrapper)value).dhmf());
                    break;
                case 150:
                    // Writes the size twice: first converted through PropertyHelper.angp, then
                    // unchanged.
                    int size = (int)value;
                    _emitter.cbsk(StringTable2.Lookup(-2076637136), (int)PropertyHelper.angp(size));
                    _emitter.cbsk(StringTable2.Lookup(-2076637149), size);
                    break;
                case 180:
                    _emitter.cbsl(StringTable2.Lookup(-2076633474), ((BoolValueWrapper)value).dhmf());
                    break;
                case 440:
                    _emitter.cbsk(StringTable2.Lookup(-2076633494), ((BoolValueWrapper)value).dhmf());
                    break;
                case 90:
                    _emitter.cbsl(StringTable2.Lookup(-2076633445), ((BoolValueWrapper)value).dhmf());
                    break;
                case 110:
                    _emitter.cbsl(StringTable2.Lookup(-2076633449), ((BoolValueWrapper)value).dhmf());
                    break;
                case 100:
                    _emitter.cbsl(StringTable2.Lookup(-2076633470), ((BoolValueWrapper)value).dhmf());
                    break;
                case 210:
                    WriteVerticalAlignment((FontEmphasis)value);
                    break;
                case 130:
                    _emitter.cbsl(StringTable2.Lookup(-2076783620), ((BoolValueWrapper)value).dhmf());
                    break;
                case 132:
                    _emitter.cbsk(StringTable2.Lookup(-2076633410), ((BoolValueWrapper)value).dhmf());
                    break;
                case 50:
                    // Written only when the writeStyle argument of WriteSection was true.
                    if (_writeStyle)
                    {
                        _emitter.cbsk(StringTable2.Lookup(-2076621590), (int)value);
                    }
                    break;
                case 160:
                    _emitter.cbsk(StringTable2.Lookup(-2076633427), _context.GetStyleIndex((ColorValue2)value));
                    break;
                case 40:
                    int kerning = (int)value;
                    _emitter.cbsk(StringTable2.Lookup(-2076633381), kerning);
                    break;
                case 30:
                    int spacing = (int)value;
                    _emitter.cbsk(StringTable2.Lookup(-2076633388), spacing);
                    break;
                case 20:
                    // The color goes through ToIndexedColor and back through FromIndexedColor
                    // before its index is looked up. Keys 160 and 450, by contrast, look up the
                    // value directly.
                    ColorValue2 color = ColorPalette.FromIndexedColor(ColorPalette.ToIndexedColor((ColorValue2)value));
                    _emitter.cbsk(StringTable2.Lookup(-2076633404), _context.GetStyleIndex(color));
                    break;
                case 450:
                    _emitter.cbsk(StringTable2.Lookup(-2076633365), _context.GetStyleIndex((ColorValue2)value));
                    break;
                case 80:
                    _emitter.cbsl(StringTable2.Lookup(-2076633376), ((BoolValueWrapper)value).dhmf());
                    break;
                case 300:
                    _emitter.cbsm(StringTable2.Lookup(-2076636910), ((BoolValueWrapper)value).dhmf());
                    break;
                case 220:
                    _emitter.cbsk(StringTable2.Lookup(-2076636925), (int)value);
                    break;
                case 140:
                    _emitter.cbsk(drd.awjj((Underline)value));
                    break;
                case 45:
                    _emitter.cbsk(StringTable2.Lookup(-2076636868), Convert.ToInt32(value), 0);
                    break;
                case 360:
                    _emitter.cbsk(StringTable2.Lookup(-2076636887));
                    BorderWriter.dmlh(_context, (Border)value);
                    break;
                case 370:
                    Shading shading = (Shading)value;
                    ShadingWriter.bxzb(_context, shading,
                        StringTable2.Lookup(-2076637092),
                        StringTable2.Lookup(-2076637107),
                        StringTable2.Lookup(-2076637058),
                        drd.awjj(shading.Texture));
                    break;
                // Keys 14 and 12 share the same border writer.
                case 14:
                    WriteBorderDescriptor((BorderDescriptor)value);
                    break;
                case 12:
                    WriteBorderDescriptor((BorderDescriptor)value);
                    break;
                case 13:
                case 15:
                    WriteRevisionBorder((CopyableNode)value);
                    break;
                case 770:
                    _emitter.cbsk(drd.awjj((EmphasisMark)value));
                    break;
                case 780:
                    _emitter.cbsk(drd.awjj((LayoutState6)value));
                    break;
                case 880:
                    // Inside a paragraph the first argument is always -1; otherwise it is the X of
                    // the IntPoint value.
                    _emitter.cbsk(StringTable2.Lookup(-2076636561), _context.GetIsInParagraph() ? -1 : ((IntPoint)value).GetX(), 0);
                    break;
                case 330:
                    // Written only when the wrapped value is false, so this control word is never
                    // emitted with true.
                    if (!((BoolValueWrapper)value).dhmf())
                    {
                        _emitter.cbsl(StringTable2.Lookup(-2076636533), ((BoolValueWrapper)value).dhmf());
                    }
                    break;
                // Any new property key needs its own case above, or writing a section that
                // contains it throws.
                default:
                    throw new InvalidOperationException(StringTable2.Lookup(-2076639233));
            }
        }
    }

    /// <summary>
    /// Only Subscript and Superscript write a control word; any other value writes nothing.
    /// </summary>
    private void WriteVerticalAlignment(FontEmphasis alignment)
    {
        switch (alignment)
        {
            case FontEmphasis.Subscript:
                _emitter.cbsk(StringTable2.Lookup(-2076636837));
                break;
            case FontEmphasis.Superscript:
                _emitter.cbsk(StringTable2.Lookup(-2076636848));
                break;
        }
    }

    /// <summary>
    /// A null border writes nothing. Primary and Secondary each write a keyword, a color-table
    /// index for dzqp and a width converted by ango from dzqq. Other border types write nothing.
    /// </summary>
    private void WriteBorderDescriptor(BorderDescriptor border)
    {
        if (border == null)
        {
            return;
        }
        switch (border.erfu())
        {
            case BorderType2.Primary:
                _emitter.cbsk(StringTable2.Lookup(-2076637073));
                _emitter.cbsk(StringTable2.Lookup(-2076637046), _context.GetColorTable().bojv(border.dzqp()));
                _emitter.cbsk(StringTable2.Lookup(-2076637003), PropertyHelper.ango(border.dzqq()));
                break;
            case BorderType2.Secondary:
                _emitter.cbsk(StringTable2.Lookup(-2076636984));
                _emitter.cbsk(StringTable2.Lookup(-2076636935), _context.GetColorTable().bojv(border.dzqp()));
                _emitter.cbsk(StringTable2.Lookup(-2076636945), PropertyHelper.ango(border.dzqq()));
                break;
        }
    }

    /// <summary>
    /// Color index and width are computed once and reused. Inserted opens with the Secondary
    /// keyword and ends with the Secondary color and width controls used in WriteBorderDescriptor.
    /// Deleted opens with the three Primary controls. Any other kind writes nothing.
    /// </summary>
    private void WriteRevisionBorder(CopyableNode node)
    {
        if (node == null)
        {
            return;
        }
        int colorIndex = _context.GetColorTable().bojv(node.dzqp());
        int width = PropertyHelper.ango(node.dzqq());
        ChangeKind kind = node.GetSource();
        if (kind == ChangeKind.Inserted)
        {
            _emitter.cbsk(StringTable2.Lookup(-2076636984));
            _emitter.cbsk(StringTable2.Lookup(-2076637032), colorIndex);
            _emitter.cbsk(StringTable2.Lookup(-2076636997), width);
            _emitter.cbsk(StringTable2.Lookup(-2076637018));
            _emitter.cbsk(StringTable2.Lookup(-2076636935), colorIndex);
            _emitter.cbsk(StringTable2.Lookup(-2076636945), width);
        }
        else if (kind == ChangeKind.Deleted)
        {
            _emitter.cbsk(StringTable2.Lookup(-2076637073));
            _emitter.cbsk(StringTable2.Lookup(-2076637046), colorIndex);
            _emitter.cbsk(StringTable2.Lookup(-2076637003), width);
            _emitter.cbsk(StringTable2.Lookup(-2076637032), colorIndex);
            _emitter.cbsk(StringTable2.Lookup(-2076636997), width);
            _emitter.cbsk(StringTable2.Lookup(-2076636973));
        }
    }
}
