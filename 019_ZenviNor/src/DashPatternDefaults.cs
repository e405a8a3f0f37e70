/*
 * Sets the default dash pattern values through the base setters: three scales of 1 and two offsets
 * of 0.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;

[StringValueAttribute]
internal sealed partial class DashPatternDefaults : SettingsBase2
{
    public DashPatternDefaults()
    {
        SetScales(new global::System.Collections.Generic.List<double>()
        {
            1,
            1,
            1
        });
        SetOffsets(new global::System.Collections.Generic.List<double>()
        {
            0,
            0
        });
    }
}
