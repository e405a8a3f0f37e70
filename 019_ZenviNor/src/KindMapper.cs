/*
 * Maps flag kinds to small indexes and turns styles, scalars and fonts into ShallowCopyable
 * results by handing each to its converter; GetFirst and GetLast return fixed values.
 */
using System.Runtime.CompilerServices;

internal sealed class KindMapper : ObjectMapperBase
{
    [SpecialName]
    public int GetFirst()
    {
        return -2147483640;
    }

    [SpecialName]
    public int GetLast()
    {
        return -2147483643;
    }

    /// <summary>
    /// Secondary maps to 2, while zero and every other kind map to 1.
    /// </summary>
    public int IndexOf(FlagKind3 kind)
    {
        if (kind == 0)
        {
            return 1;
        }
        if (kind == FlagKind3.Secondary)
        {
            return 2;
        }
        return 1;
    }

    public ShallowCopyable Resolve(StrokeStyle3 style)
    {
        AbstractIndexedEntity entity = PaintFactory.CreateFromStyle(style);
        return entity;
    }

    public ShallowCopyable Resolve(ScalarBase scalar)
    {
        ShallowCopyable result = EntityConverter2.ConvertEntity(scalar);
        return result;
    }

    public ShallowCopyable Resolve(FontSpec font)
    {
        ImageDescriptor descriptor = FontConverter.ToFontInfo(font);
        return descriptor;
    }
}
