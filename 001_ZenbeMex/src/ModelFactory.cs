/*
 * Static factory that builds document model objects (fields, runs, images, borders and text nodes)
 * by creating each object and setting its properties in one call. Fixed names and captions come
 * from StringTable2 lookups. The text builders turn a Font into a FontDescriptor through
 * ToFontInfo and GetFontStyle, and GetSpacingName picks a node's name from its number.
 */
using System;
using ZenbeMex;

internal static class ModelFactory
{
    internal static ContentTypeProvider CreateField()
    {
        ContentTypeProvider field = new ContentTypeProvider();
        field.SetCaption(StringTable2.Lookup(-2076354932));

        return field;
    }


    internal static ThemeNameProvider CreateFieldRun(string caption, string name, LabelFormat format)
    {
        ThemeNameProvider run = new ThemeNameProvider();
        run.SetCaption(caption);
        run.SetName(name);
        run.SetFormat(format);

        return run;
    }


    /// <summary>
    /// Delegates with a null caption, so the run carries only the fixed name and the given format.
    /// </summary>
    internal static ThemeNameProvider CreateRun(LabelFormat format)
    {
        return CreateFieldRun(null, StringTable2.Lookup(-2076355101), format);
    }


    internal static ShapeData CreateImage(string label, byte[] data, double width, double height, LabelFormat format)
    {
        ShapeData image = new ShapeData();
        image.SetName(StringTable2.Lookup(-2076323789));
        image.Label(label);
        image.Payload(data);
        image.Width(width);
        image.Height(height);
        image.SetFormat(format);

        return image;
    }


    internal static SpecialRun CreateSpecialRun(LabelFormat format)
    {
        SpecialRun run = new SpecialRun();
        run.SetName(StringTable2.Lookup(-2076873820));
        run.SetFormat(format);

        return run;
    }


    /// <summary>
    /// Line style is always set to 1; the other arguments are copied as given.
    /// </summary>
    internal static BorderSpec CreateBorderFormat(int width, int color, int space, bool shadow)
    {
        BorderSpec border = new BorderSpec();
        border.SetWidth(width);
        border.SetLineStyle(1);
        border.SetColor(color);
        border.SetSpace(space);
        border.SetShadow(shadow);

        return border;
    }


    /// <summary>
    /// Uses the same caption lookup as CreateField.
    /// </summary>
    internal static DefaultStyle2 CreateDefaultText()
    {
        DefaultStyle2 text = new DefaultStyle2();
        text.SetCaption(StringTable2.Lookup(-2076354932));

        return text;
    }


    internal static TextNode CreateFormattedText(string str, Font font, String localeId, string ligatures, LabelFormat outcome)
    {
        return CreateTextWithFontInfo(str, ToFontInfo(font), localeId, ligatures, outcome);
    }


    /// <summary>
    /// The number is fixed at int.MaxValue, the value GetSpacingName treats as its second special
    /// case. localeId is stored through SetName.
    /// </summary>
    internal static TextNode CreateTextWithFontInfo(string str, FontDescriptor fontKey, String localeId, string ligatures, LabelFormat outcome)
    {
        TextNode node = new TextNode();
        node.SetText(str);
        node.SetName(localeId);
        node.SetFontInfo(fontKey);
        node.SetLigatures(ligatures);
        node.SetNumber(int.MaxValue);
        node.SetFormat(outcome);

        return node;
    }


    /// <summary>
    /// The name follows from the number through GetSpacingName. Unlike the other text builders, no
    /// text is set.
    /// </summary>
    internal static TextNode CreateNumberedText(int number, LabelFormat format)
    {
        TextNode node = new TextNode();
        node.SetNumber(number);
        node.SetName(GetSpacingName(number));
        node.SetFormat(format);

        return node;
    }


    /// <summary>
    /// The superscript and subscript flags are passed alongside the combined drawing style.
    /// </summary>
    internal static FontDescriptor ToFontInfo(Font font)
    {
        return new FontDescriptor(GetFontStyle(font), font.Superscript, font.Subscript);
    }


    /// <summary>
    /// There are three outcomes: 0 gives the first lookup, int.MaxValue the second, and every other
    /// number, for example 5 or -1, the third.
    /// </summary>
    internal static string GetSpacingName(int number)
    {
        if (number == 0)
            return StringTable2.Lookup(-2076873805);
        if (number == int.MaxValue)
            return StringTable2.Lookup(-2076721033);
        return StringTable2.Lookup(-2076355004);
    }


    internal static ThemeNameProvider CreateCharacterRun(int codePoint)
    {
        ThemeNameProvider run = new ThemeNameProvider();
        run.SetCaption(CharacterFactory.FromCodePoint(codePoint));
        run.SetName(StringTable2.Lookup(-2076354881));
        run.SetFormat(LabelFormat.Text);

        return run;
    }


    /// <summary>
    /// The name comes from the same lookup GetSpacingName returns for int.MaxValue, but the node's
    /// number is not set here.
    /// </summary>
    internal static TextNode CreateTextNode(string text)
    {
        TextNode node = new TextNode();
        node.SetText(text);
        node.SetName(StringTable2.Lookup(-2076721033));
        node.SetFormat(LabelFormat.Text);

        return node;
    }


    /// <summary>
    /// Starts from the font's drawing style. It adds Underline for any underline other than None,
    /// and Strikeout for single or double strike-through. Bits already present stay set.
    /// </summary>
    private static System.Drawing.FontStyle GetFontStyle(Font font)
    {
        System.Drawing.FontStyle style = font.GetDrawingStyle();

        if (font.Underline != Underline.None)
            style |= System.Drawing.FontStyle.Underline;

        if (font.StrikeThrough || font.DoubleStrikeThrough)
            style |= System.Drawing.FontStyle.Strikeout;

        return style;
    }
}
