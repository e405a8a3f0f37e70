/*
 * Maps drawing state to EMF objects. It returns fixed text-align and background-mode codes, maps
 * fill mode to 2 for Winding and 1 for anything else, and passes pens, brushes and fonts to their
 * converters.
 */
using SelneNo;
using SelneNo.FileFormats.Emf;

internal sealed class EmfObjectMapper : IDeviceContext
{
    public int GetTextAlign()
    {
        return -2147483640;
    }

    public int GetBkMode()
    {
        return -2147483643;
    }

    public int SetFillMode(FillMode fillMode)
    {
        if (fillMode == FillMode.Winding)
        {
            return 2;
        }

        return 1;
    }

    public MetaObject CreatePen(Pen pen)
    {
        return EmfPenConverter.ToEmfLogPen(pen);
    }

    public MetaObject CreateBrush(Brush brush)
    {
        return EmfBrushConverter.ConvertBrush(brush);
    }

    public MetaObject CreateFont(Font font)
    {
        return EmfFontConverter2.ToEmfLogFont(font);
    }
}
