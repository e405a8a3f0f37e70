/*
 * Uint stereo layouts, dense from Mono at 0 to BothEyesLacedRight at 0xE.
 */
namespace GalnoRas.Metadata.Formats.Video
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public enum MatroskaVideoStereoMode : uint
    {
        Mono = 0,

        SideBySideLeft = 0x1,

        TopBottomRight = 0x2,

        TopBottomLeft = 0x3,

        CheckboardRight = 0x4,

        CheckboardLleft = 0x5,

        RowInterleavedRight = 0x6,

        RowInterleavedLeft = 0x7,

        ColumnInterleavedRight = 0x8,

        ColumnInterleavedLeft = 0x9,

        AnaglyphCyanRed = 0xA,

        /// <summary>
        /// The other Right/Left pairs sit next to each other with Right first, but SideBySideRight
        /// at 0xB is far from SideBySideLeft at 0x1.
        /// </summary>
        SideBySideRight = 0xB,

        AnaglyphGreenMagenta = 0xC,

        BothEyesLacedLeft = 0xD,

        BothEyesLacedRight = 0xE
    }
}
