using System.Runtime.InteropServices;

namespace ZenviNor.ImageOptions
{
    /// <summary>
    /// Represents FBX-specific options
    /// </summary>
    [ComVisible(false)]
    public class FbxOptions : ImageOptionsBase
    {
        /// <summary>
        /// Gets the file format.
        /// </summary>
        /// <value>The file format of the image.</value>
        public override FileFormat TargetFormat => FileFormat.FBX;
    }
}
