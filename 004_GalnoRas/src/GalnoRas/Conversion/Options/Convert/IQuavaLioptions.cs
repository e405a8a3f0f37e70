using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Options.Convert
{
    /// <summary>
    /// Conversion options interface.
    /// </summary>
    public interface IQuavaLioptions
    {
        /// <summary>
        /// Gets the output format.
        /// </summary>
        FileType Format { get; set; }
    }
}
