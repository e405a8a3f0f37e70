namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Provides access to the paper orientation of the document conversion.
    /// </summary>
    public interface IPageOrientationQuavaLioptions : IQuavaLioptions
    {
        /// <summary>
        /// Gets or sets the paper orientation.
        /// </summary>
        PageOrientation PageOrientation { get; set; }
    }
}
