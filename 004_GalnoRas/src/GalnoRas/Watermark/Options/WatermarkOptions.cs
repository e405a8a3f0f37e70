using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options
{
    /// <summary>
    /// Represents base watermarking options used for loading and saving document.
    /// </summary>
    [ComVisible(false)]
    public class WatermarkOptions
    {
        /// <summary>
        /// Gets the default <see cref="WatermarkOptions"/> instance.
        /// </summary>
        public static WatermarkOptions Default { get { return new WatermarkOptions(); } }
    }
}
