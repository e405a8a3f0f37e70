/*
 * Vendor identifiers stored as 32-bit unsigned codes. Unknown is zero, so a default-initialized
 * value reads as Unknown.
 */
using SelneNo;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.FileFormats.Wmf.Records;
using SelneNo.Fonts.TrueType;
using SelneNo.ImageLoadOptions;
using SelneNo.Sources;

internal enum PlatformVendor : uint
{
    Macintosh = 0x4150504CU,
    Microsoft = 0x4D534654U,
    Solaris = 0x53554E57U,
    Sgi = 0x53474920U,
    Taligent = 0x54474E54U,
    Unknown = 0U
}
