/*
 * Sets STP as the target format and reports compact output as true to internal callers.
 */
using System.Runtime.InteropServices;

namespace ZenviNor.ImageOptions;
/// <summary>
/// STP Options
/// </summary>
/// <seealso cref="ZenviNor.ImageOptions.ImageOptionsBase"/>
[ComVisible(false)]
public class StpOptions : ImageOptionsBase
{
    public override FileFormat TargetFormat => FileFormat.STP;

    internal override bool IsCompactOutput()
    {
        return true;
    }
}
