using System.Runtime.InteropServices;
using ZenviNor.FileFormats.CAD;
using ZenviNor.FileFormats.DRC;

namespace ZenviNor.ImageOptions
{
    [ComVisible(false)]

    /// <summary>
    /// DracoOptions
    /// </summary> 
    public class DracoOptions : ImageOptionsBase
    {
        /// <summary>
        /// Gets the file format.
        /// </summary>
        /// <value>The file format of the image.</value>
        public override FileFormat TargetFormat => FileFormat.Draco;

        /// <summary>
        /// Draco output always requests compact output, whatever other options are set.
        /// </summary>
        internal override bool IsCompactOutput()
        {
            return true;
        }
    }
}
