/// <summary>
/// Fixed mapping rules: GetFirst and GetLast return constant codes, IndexOf gives 2 for mode 1 and
/// 1 for any other mode, and each Resolve overload hands pen, entity or font input to its
/// converter.
/// </summary>
internal sealed class ObjectConverter : ObjectMapperBase
{
    public int GetFirst()
    {
        return -2147483640;
    }

    public int GetLast()
    {
        return -2147483643;
    }

    public int IndexOf(FlagKind3 drawingContentMode)
    {
        if (drawingContentMode == (FlagKind3)1)
        {
            return 2;
        }
        return 1;
    }

    public ShallowCopyable Resolve(StrokeStyle3 plotSettings)
    {
        return PaintFactory.CreateFromPen(plotSettings);
    }

    public ShallowCopyable Resolve(ScalarBase block)
    {
        return EntityConverter2.ConvertEntity(block);
    }

    public ShallowCopyable Resolve(FontSpec figure)
    {
        return FontConverter.ToFontInfo(figure);
    }
}
