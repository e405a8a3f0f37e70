namespace SelneNo
{
    /// <summary>
    /// The file formats, one bit each, so that a set of formats is their combination; Undefined and Unknown are none.
    /// </summary>
    [System.Flags]
    public enum FileFormat : long
    {
        Undefined = 0,
        Unknown = 0,
        Ico = 1L << 0,
        Jpeg = 1L << 1,
        Jpeg2000 = 1L << 2,
        Bmp = 1L << 3,
        Gif = 1L << 4,
        Webp = 1L << 5,
        Djvu = 1L << 6,
        Apng = 1L << 7,
        Png = 1L << 8,
        Dng = 1L << 9,
        Tiff = 1L << 10,
        BigTiff = 1L << 11,
        Eps = 1L << 12,
        Wmf = 1L << 13,
        Wmz = 1L << 14,
        Emf = 1L << 15,
        Emz = 1L << 16,
        Svg = 1L << 17,
        Svgz = 1L << 18,
        Tga = 1L << 19,
        Cmx = 1L << 20,
        Cdr = 1L << 21,
        Dicom = 1L << 22,
        FOdg = 1L << 23,
        Odg = 1L << 24,
        Otg = 1L << 25,
        Pdf = 1L << 26,
        Psd = 1L << 27,
        Dxf = 1L << 28,
        Html5Canvas = 1L << 29,
        Avif = 1L << 30,
        Custom = 1L << 31
    }
}
