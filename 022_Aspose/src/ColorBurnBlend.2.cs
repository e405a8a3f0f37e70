/*
 * Implements the ColorBurn blend mode by computing a burned value and passing it to the inherited
 * jsb helper.
 */
using System;
using System.Linq;

//ColorBurn
internal sealed class ColorBurnBlend : BlendModeBase
{
    public ColorBurnBlend()
        : base(Aspose.PSD.FileFormats.Core.Blending.BlendMode.ColorBurn)
    {

    }

    public override byte Blend(byte param_0, byte param_1, byte param_2, byte param_3, byte param_4)
    {
        // A zero param_1 is raised to 1 to avoid dividing by zero. For example, param_0 = 200 and
        // param_1 = 110 gives 1 - 55/110 = 0.5, and 0.5 * 255 truncates to 127.
        if (param_1 == 0)
            param_1 = 1;
        param_1 = (byte)(Math.Max(1 - (255 - param_0) / (double)param_1, 0) * 255);
        return jsb(param_0, param_1, param_3, param_4, param_2);
    }
}
