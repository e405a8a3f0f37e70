using System.Runtime.InteropServices;
using ZenviNor.FileFormats.CAD.CELLOptions;

namespace ZenviNor.ImageOptions
{
    /// <summary>
    /// DWFX output reuses every DWF option and changes only the reported target format.
    /// </summary>
    [ComVisible(false)]

    /// <summary>
    /// Class DwfxOptions.
    /// </summary>
    public class DwfxOptions : DwfOptions
    {
        /// <summary>
        /// Gets the target file format.
        /// </summary>
        /// <value>The file format of the target.</value>
        public override FileFormat TargetFormat => FileFormat.Dwfx;
    }
}
