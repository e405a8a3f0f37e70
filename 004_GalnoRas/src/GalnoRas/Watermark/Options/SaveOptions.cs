using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options
{
    /// <summary>
    /// Represents save watermarked document options.
    /// </summary>
    [ComVisible(false)]
    public class SaveOptions
    {
        /// <summary>
        /// Gets the default <see cref="SaveOptions"/> instance.
        /// </summary>
        public static SaveOptions Default { get { return new SaveOptions(); } }
    }
}
