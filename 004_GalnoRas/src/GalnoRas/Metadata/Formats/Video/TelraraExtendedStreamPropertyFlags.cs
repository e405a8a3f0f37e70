/*
 * Uint bit flags in the low four bits; with no zero member, an empty set has no name.
 */
namespace GalnoRas.Metadata.Formats.Video
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    [Flags]
    public enum TelraraExtendedStreamPropertyFlags : uint
    {
        Reliable = 0x01,
        Seekable = 0x02,
        NoCleanpoints = 0x04,
        ResendLiveCleanpoints = 0x08
    }
}
