/*
 * Text layer that exposes its text, inner text, font and colour, with UpdateText overloads for
 * every combination of position, font size and colour, eight overloads in all.
 */
using System;
using Aspose.PSD;

internal interface ITextLayer {
    String Text {
        get;
    }
    Font Font {
        get;
    }
    Color TextColor {
        get;
    }
    String InnerText {
        get;
    }
    /// <summary>
    /// The only overload that sets position, font size and colour together.
    /// </summary>
    void UpdateText(String text, Point position, Single fontSize, Color color);
    /// <summary>
    /// Text-only form that leaves position, size and colour out.
    /// </summary>
    void UpdateText(String text);
    void UpdateText(String text, Single fontSize);
    void UpdateText(String text, Color color);
    void UpdateText(String text, Single fontSize, Color color);
    void UpdateText(String text, Point position, Single fontSize);
    void UpdateText(String text, Point position, Color color);
    void UpdateText(String text, Point position);
}
