using ZenviNor.FileFormats.Cad.CadConsts;
using System.Runtime.InteropServices;
namespace ZenviNor.ImageOptions
{
    /// <summary>
    /// Provides options for saving CAD document into DWG format.
    /// </summary>
    [ComVisible(false)]
    public abstract class DwgOptionsBase : ImageOptionsBase
    {
        /// <summary>
        /// Gets the image format, corresponding to the object.
        /// </summary>
        /// <returns>The format, corresponding to the object.</returns>
        public override FileFormat TargetFormat
        {
            get
            {
                // The target format is fixed for every instance; derived option classes cannot
                // choose another DWG version through this property.
                return FileFormat.CadR2018;
            }
        }
    }
}
