using System;

/// <summary>
/// The file formats an image can be in; each is one bit, so a set of formats is their union.
/// </summary>
[Flags]
internal enum ImageFormat2 : ulong
{
    Unknown = 0,
    Bmp = 1,
    Gif = 2,
    Jpeg = 4,
    Png = 8,
    Tiff = 16,
    Ico = 32,
    Emf = 64,
    Wmf = 128,
    Emz = 256,
    Wmz = 512,
    Svg = 1024,
    Svgz = 2048,
    PngWithAlpha = 4096,
}
