namespace GalnoRas.Comparison.Options
{
    /// <summary>
    /// Preview formats 
    /// </summary>
    public enum PreviewFormats
    {        
        /// <summary>
        /// PNG format 
        /// </summary>
        PNG,

        /// <summary>
        /// JPEG format 
        /// </summary>
        JPEG,

        /// <summary>
        /// BMP format 
        /// </summary>
        BMP
    }
}
