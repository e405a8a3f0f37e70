/// <summary>
/// Supplies device-context answers for EMF conversion. These are fixed width and height constants,
/// a fill-mode code (2 for winding, 1 otherwise), and pen, brush and font objects produced by
/// delegating to the matching converters.
/// </summary>
internal sealed class GdiObjectFactory : IDeviceContext
{
    public GdiObjectFactory()
    {
    }

    public int GetWidth()
    {
        return -2147483640;
    }

    public int GetHeight()
    {
        return -2147483643;
    }

    public int SetFillMode(SelneNo.FillMode fillMode)
    {
        if (fillMode == SelneNo.FillMode.Winding)
        {
            return 2;
        }

        return 1;
    }

    public SelneNo.FileFormats.Emf.MetaObject CreatePenObject(SelneNo.Pen pen)
    {
        return PenConverter.ToEmfSolidPen(pen);
    }

    public SelneNo.FileFormats.Emf.MetaObject CreateBrushObject(SelneNo.Brush brush)
    {
        return BrushToEmfConverter.ConvertBrush(brush);
    }

    public SelneNo.FileFormats.Emf.MetaObject CreateFontObject(SelneNo.Font font)
    {
        return LogFontFactory.CreateLogFont(font);
    }
}
