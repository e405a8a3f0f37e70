namespace SelneNo.FileFormats.Wmf.Consts
{
    /// <summary>
    /// Specifies the number of bits that define each pixel and the maximum number of
    /// colors on the device on which the bitmap is being displayed. This member can be
    /// one of the following values
    /// http://msdn.microsoft.com/en-us/library/ff718393.aspx
    /// </summary>
    public enum WmfBitCount : short
    {
        /// <summary>
        /// 0 - The number of bits per pixel is not specified.
        /// </summary>
        BI_BITCOUNT_0 = 0x0000,

        /// <summary>
        /// 1 - The bitmap is monochrome
        /// </summary>
        BI_BITCOUNT_1 = 0x0001,

        /// <summary>
        /// 4 - The bitmap is a 16-color (4bpp) bitmap
        /// </summary>
        BI_BITCOUNT_2 = 0x0004,

        /// <summary>
        /// 8 - The bitmap is a 256-color (8bpp) bitmap
        /// </summary>   
        BI_BITCOUNT_3 = 0x0008,

        /// <summary>
        /// 16 - The bitmap is a 16-bit (16bpp) bitmap
        /// </summary>   
        BI_BITCOUNT_4 = 0x0010,

        /// <summary>
        /// 24 - The bitmap is a 24-bit (24bpp) bitmap
        /// </summary>   
        BI_BITCOUNT_5 = 0x0018,

        /// <summary>
        /// 32 - The bitmap is a 32-bit (32bpp) bitmap
        /// </summary>  
        BI_BITCOUNT_6 = 0x0020,

    }
}
