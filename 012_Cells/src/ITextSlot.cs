/*
 * Disposable contract for one text item, with get/set pairs for brush, text, Font, Color and
 * double spacing, plus a read-only el alignment.
 */
using System;
using System.Drawing;

[li]
internal interface ITextSlot : IDisposable
{
    hbt GetBrush();

    void SetBrush(hbt value);

    string GetText();

    void SetText(string value);

    Font GetFont();

    void SetFont(Font value);

    Color GetColor();

    void SetColor(Color value);

    el GetAlignment();

    double GetSpacing();

    void SetSpacing(double value);
}
