namespace SelneNo.FileFormats.Jpeg.Constants
{
    /// <summary>
    /// JPEG marker codes: the byte after 0xFF as ITU-T T.81 (and T.87 for JPEG-LS) gives it. NotAMarker stands for
    /// stray bytes, Unknown for a marker the reader does not handle.
    /// </summary>
    public enum JpegMarkers : byte
    {
        NotAMarker = 0x00,
        Unknown = 0x01,
        SOF0 = 0xC0,
        SOF1 = 0xC1,
        SOF2 = 0xC2,
        SOF3 = 0xC3,
        DHT = 0xC4,
        SOF5 = 0xC5,
        SOF6 = 0xC6,
        SOF7 = 0xC7,
        JPG = 0xC8,
        SOF9 = 0xC9,
        SOF10 = 0xCA,
        SOF11 = 0xCB,
        DAC = 0xCC,
        SOF13 = 0xCD,
        SOF14 = 0xCE,
        SOF15 = 0xCF,
        RST0 = 0xD0,
        RST1 = 0xD1,
        RST2 = 0xD2,
        RST3 = 0xD3,
        RST4 = 0xD4,
        RST5 = 0xD5,
        RST6 = 0xD6,
        RST7 = 0xD7,
        Soi = 0xD8,
        Eoi = 0xD9,
        SOS = 0xDA,
        DQT = 0xDB,
        DNL = 0xDC,
        DRI = 0xDD,
        App0 = 0xE0,
        App1 = 0xE1,
        App2 = 0xE2,
        App13 = 0xED,
        App14 = 0xEE,
        App15 = 0xEF,
        Sof55 = 0xF7,
        Lse = 0xF8,
        Com = 0xFE
    }
}
