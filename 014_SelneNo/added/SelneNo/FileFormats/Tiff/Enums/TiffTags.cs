namespace SelneNo.FileFormats.Tiff.Enums
{
    /// <summary>
    /// TIFF tag numbers, as the TIFF format gives them.
    /// </summary>
    public enum TiffTags
    {
        SubFileType = 254,
        OsubfileType = 255,
        ImageWidth = 256,
        ImageLength = 257,
        BitsPerSample = 258,
        Compression = 259,
        Photometric = 262,
        StripOffsets = 273,
        Orientation = 274,
        SamplesPerPixel = 277,
        RowsPerStrip = 278,
        StripByteCounts = 279,
        Xresolution = 282,
        Yresolution = 283,
        PlanarConfig = 284,
        ResolutionUnit = 296,
        Predictor = 317,
        ColorMap = 320,
        TileWidth = 322,
        TileLength = 323,
        TileOffsets = 324,
        TileByteCounts = 325,
        SubIfd = 330,
        ExtraSamples = 338,
        SampleFormat = 339,
        JpegInerchangeFormat = 513,
        JpegInterchangeFormatLength = 514,
        YcbcrCoefficients = 529,
        YcbcrSubSampling = 530,
        YcbcrPositioning = 531,
        XmlPacket = 700,
        PhotoshopResources = 34377
    }
}
