using System.Runtime.InteropServices;

namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Represents quality mode of rendered page preview.
    /// </summary>
    [ComVisible(false)]
    public enum QualityMode
    {
        /// <summary>
        /// High Quality Mode.
        /// </summary>
        High,

        /// <summary>
        /// Normal Quality Mode.
        /// </summary>
        Normal,

        /// <summary>
        /// Low Quality Mode.
        /// </summary>
        Low
    }
}
