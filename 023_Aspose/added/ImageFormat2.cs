using System;

/// <summary>
/// The file formats an image can be in; each is one bit, so a set of formats is their union (its callers
/// test formats with &amp; and check single formats for a power of two). The members are those its uses name.
/// </summary>
[Flags]
internal enum ImageFormat2 : ulong
{
    Unknown = 0,
    Bmp = 1UL << 0,
    Gif = 1UL << 1,
    Jpeg = 1UL << 2,
    Png = 1UL << 3,
    Tiff = 1UL << 4,
    Ico = 1UL << 5,
    Emf = 1UL << 6,
    Wmf = 1UL << 7,
    Emz = 1UL << 8,
    Wmz = 1UL << 9,
    Svg = 1UL << 10,
    Svgz = 1UL << 11,
    Apng = 1UL << 12,
    BigTiff = 1UL << 13,
    Webp = 1UL << 14,
    Tga = 1UL << 15,
    Psd = 1UL << 16,
    Pdf = 1UL << 17,
    Eps = 1UL << 18,
    Dxf = 1UL << 19,
    Dng = 1UL << 20,
    Djvu = 1UL << 21,
    Dicom = 1UL << 22,
    Cdr = 1UL << 23,
    Cmx = 1UL << 24,
    Odg = 1UL << 25,
    Otg = 1UL << 26,
    FOdg = 1UL << 27,
    Jpeg2000 = 1UL << 28,
    Html5Canvas = 1UL << 29,
    Avif = 1UL << 30,
    Custom = 1UL << 31,
}
