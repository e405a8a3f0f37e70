/*
 * Returns fixed device-context settings and hands pen, brush and font creation to the matching EMF
 * converters.
 */
using SelneNo;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.Emf;
using SelneNo.FileFormats.Emf.Emf.Objects;

internal sealed class EmfObjectConverter : IDeviceContext
{
    public int GetTextAlign() { return -2147483640; }
    public int GetBkMode() { return -2147483643; }
    /// <summary>
    /// Winding maps to 2 and every other mode maps to 1.
    /// </summary>
    public int SetFillMode(FillMode mode)
    {
        if (mode == FillMode.Winding) { return 2; }
        return 1;
    }

    public MetaObject CreatePen(Pen pen)
    {
        return EmfPenConverter.ToEmfPen(pen);
    }

    public MetaObject CreateBrush(Brush brush)
    {
        return EmfBrushConverter.ConvertBrush(brush);
    }

    public MetaObject CreateFont(SelneNo.Font font)
    {
        return EmfFontConverter2.ToEmfLogFont(font);
    }
}
