/// <summary>
/// Mutable font formatting record with names and int values for Latin, Asian and complex-script
/// fonts, size, scale, letter spacing, colour and colour transparency. Bold, italic, underline and
/// small caps are booleans, while strikethrough, double underline, double strikethrough, highlight,
/// overline and vertical use are IFlag values. Clone returns an IFontFormat and Equals compares
/// formats.
/// </summary>
internal interface IFontFormat
{
    string Color { get; set; }

    int StyleForAspose { get; set; }

    string FontName { get; set; }

    bool Underline { get; set; }

    bool Italic { get; set; }

    bool Bold { get; set; }

    bool SmallCaps { get; set; }

    IFlag Strikethrough { get; set; }

    int AsianFont { get; set; }

    string AsianFontName { get; set; }

    int CaseOfLatter { get; set; }

    double ColorTrans { get; set; }

    int ComplexScriptFont { get; set; }

    string ComplexScriptFontName { get; set; }

    double ComplexScriptSize { get; set; }

    IFlag DoubleUnderline { get; set; }

    IFlag DoubleStrikethrough { get; set; }

    int Font { get; set; }

    double FontScale { get; set; }

    IFlag Highlight { get; set; }

    double Size { get; set; }

    IFlag Overline { get; set; }

    int LocalizeFont { get; set; }

    IFlag UseVertical { get; set; }

    double Letterspace { get; set; }

    IFontFormat Clone();

    bool Equals(object obj);
}
