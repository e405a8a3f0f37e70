/*
 * Text writer contract: getters for name, font, color and text, plus AddText overloads taking any
 * mix of insertion point, height and color after the text.
 */
using ZenviNor;

[StringValue]
interface ITextWriter
{
    string GetName();

    FontSpec GetFont();

    Color GetColor();

    string GetText();

    void AddText(
        string text, Point insertionPoint, float height, Color color);

    void AddText(string text);

    void AddText(string text, float height);

    void AddText(string text, Color color);

    void AddText(string text, float height, Color color);

    void AddText(string text, Point insertionPoint, float height);

    void AddText(string text, Point insertionPoint, Color color);

    void AddText(string text, Point insertionPoint);
}
