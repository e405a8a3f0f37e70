namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Provides access to the watermarks options of the document conversion.
    /// </summary>
    public interface IWatermarkedQuavaLioptions : IQuavaLioptions
    {
        /// <summary>
        /// Gets or sets the watermark options that need to be applied on the document conversion result.
        /// </summary>
        WatermarkOptions Watermark { get; set; }
    }
}
