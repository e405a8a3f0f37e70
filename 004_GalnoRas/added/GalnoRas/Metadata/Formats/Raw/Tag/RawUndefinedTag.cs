using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Raw.Tag
{
    /// <summary>
    /// A raw tag of the Undefined field type: bytes whose meaning the tag defines.
    /// </summary>
    [ComVisible(false)]
    public sealed class RawUndefinedTag : RawArrayTag<byte>
    {
        internal RawUndefinedTag(uint tagId, byte[] values)
            : base(tagId, RawTagType.Undefined, new PropertyValue(values), values)
        {
        }
    }
}
