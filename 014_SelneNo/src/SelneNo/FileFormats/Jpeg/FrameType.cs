namespace SelneNo.FileFormats.Jpeg
{
    /// <summary>
    /// Image Frame types.
    /// </summary>
    internal enum FrameType : byte
    {
        /// <summary>
        /// Start of Frame - baseline DCT
        /// </summary>
        SOF0 = 0xc0,
        /// <summary>
        /// Start of Frame - extended sequential DCT
        /// </summary>
        SOF1 = 0xc1,
        /// <summary>
        /// Start of Frame - progressive DCT
        /// </summary>
        SOF2 = 0xc2,
        /// <summary>
        /// Start of Frame - lossless
        /// </summary>
        SOF3 = 0xc3,
        /// <summary>
        /// Define Huffman Table(s)
        /// </summary>
        SOF4 = 0xc4,
        /// <summary>
        /// Start of Frame - differential sequential DCT
        /// </summary>
        SOF5 = 0xc5,
        /// <summary>
        /// Start of Frame - differential progressive DCT
        /// </summary>
        SOF6 = 0xc6,
        /// <summary>
        /// Start of Frame - differential lossless
        /// </summary>
        SOF7 = 0xc7,
        /// <summary>
        /// Start of Frame - extended sequential DCT, arithmetic coding
        /// </summary>
        SOF9 = 0xc9,
        /// <summary>
        /// Start of Frame - progressive DCT, arithmetic coding
        /// </summary>
        SOF10 = 0xca,
        /// <summary>
        /// Start of Frame - lossless, arithmetic coding
        /// </summary>
        SOF11 = 0xcb,
        /// <summary>
        /// Start of Frame - differential sequential DCT, arithmetic coding
        /// </summary>
        SOF13 = 0xcd,
        /// <summary>
        /// Start of Frame - differential progressive DCT, arithmetic coding
        /// </summary>
        SOF14 = 0xce,
        /// <summary>
        /// Start of Frame - differential lossless, arithmetic coding
        /// </summary>
        SOF15 = 0xcf,
    }
}
