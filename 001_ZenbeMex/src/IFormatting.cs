/*
 * Width and height get-set pairs, bold and enabled checks, a lock setter, per-layout node entries
 * with a presence test, a layout-options brush with its setter, and a shape builder taking source,
 * size, angle, shading and fill flag.
 */
using System.Drawing;
using ZenbeMex;

internal interface IFormatting
{
    float GetWidth();

    void SetWidth(float width);

    float GetHeight();

    void SetHeight(float height);

    bool IsBold();

    void SetLocked(bool locked);

    object GetNodeEntry(ITextBoxLayout layout);

    GroupShape4 BuildShape(object source, SizeF size, float angle, Shading shading, bool isFilled);

    bool HasNodeEntry(ITextBoxLayout layout);

    LayoutOptions2 GetBrush();

    void SetLayoutState(LayoutOptions2 options);

    bool IsEnabled();
}
