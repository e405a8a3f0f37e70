using System.Runtime.InteropServices;
using ZenviNor.FileFormats.CAD.CELLOptions;

namespace ZenviNor.ImageOptions
{
    /// <summary>
    /// Options for GarmenixGroup output; only the target format differs from the base options.
    /// </summary>
    [ComVisible(false)]
    public class GarmenixGroupOptions : ImageOptionsBase
    {
        public override FileFormat TargetFormat => FileFormat.GarmenixGroup;
    }
}
