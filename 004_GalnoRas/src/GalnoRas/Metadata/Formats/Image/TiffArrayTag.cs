/*
 * Generic base for TIFF tags with an array payload. It keeps the typed array handed to the base,
 * so TagValue returns T[] without a cast.
 */
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Image;

using System.Runtime.InteropServices;

[ComVisible(false)]
public abstract class TiffArrayTag<T> : TiffTag
{
    private readonly T[] _value;

    internal TiffArrayTag(TiffTagID id, TiffTagType type, PropertyValue value, T[] tagValue) : base(id, type, value, tagValue)
    {
        _value = tagValue;
    }

    public T[] TagValue
    {
        get { return _value; }
    }
}
