/*
 * Uint flags with Undefined as the empty set, so HasFlag(Undefined) is true for any value.
 */
namespace GalnoRas.Metadata.Formats.Video
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    [Flags]
    public enum TelraraFilePropertyFlags : uint
    {
        Undefined = 0,
        Broadcast = 0x01,
        Seekable = 0x02
    }
}
