/*
 * Flag enum in which every named value is a single bit, so values can be OR-combined into a mask.
 * Undefined is zero.
 */
using System;

[Flags]
internal enum ImageFormat5 : ulong
{
    Undefined = 0ul,
    Custom = 1ul,
    Bmp = 2ul,
    Gif = 4ul,
    Jpeg = 8ul,
    Png = 16ul,
    Tiff = 32ul,
    Psd = 64ul,
    Jpeg2000 = 512ul,
    Webp = 2048ul,
    Emf = 4096ul,
    Dicom = 8192ul,
    Svg = 16384ul,
    Wmf = 32768ul,
    Dng = 65536ul,
    Apng = 8388608ul,
    Tga = 16777216ul,
    Dxf = 33554432ul,
}
