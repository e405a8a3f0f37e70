/*
 * A property bag built either from a given dictionary or with defaults: three ones passed to ghl
 * and two zeros passed to ghm.
 */
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal sealed partial class UnitWeightSettings : PropertyBagBase
{
    public UnitWeightSettings(Dictionary<string, object> values) : base(values)
    {
    }

    public UnitWeightSettings()
    {
        this.ghl(new List<double>() { 1, 1, 1 });
        this.ghm(new List<double>() { 0, 0 });
    }
}
