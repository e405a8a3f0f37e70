namespace ZenviNor.FileFormats.Cgm
{
    /// <summary>
    /// CGM file format enumeration
    /// </summary>
    public enum CgmFileFormat
    {
        /// <summary>
        /// Binary format
        /// </summary>
        Binary,
        /// <summary>
        /// Clear text
        /// </summary>
        ClearText
    }
}
