/*
 * A blend function fixed to the Normal blend mode through the base constructor.
 */
using Aspose.PSD.FileFormats.Core.Blending;
namespace Aspose.PSD
{
    internal sealed class BlendModeNormalLayer : BlendFunction
    {
        public BlendModeNormalLayer() : base(BlendMode.Normal)
        {
        }
    }
}
