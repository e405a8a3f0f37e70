/*
 * Single-bit int flags for an AVI main header, with no member equal to zero.
 */
namespace GalnoRas.Metadata.Formats.Video
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    [Flags]
    public enum AviHeaderFlags : int
    {
        HasIndex = 0x00000010,
        MustUseIndex = 0x00000020,
        IsInterleaved = 0x00000100,
        /// <summary>
        /// The literal has seven hex digits but equals 0x800, bit 11.
        /// </summary>
        TrustCkType = 0x0000800,
        WasCaptureFile = 0x00010000,
        Copyrighted = 0x00020000
    }
}
