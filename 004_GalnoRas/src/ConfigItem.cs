/*
 * Chart-shape wrapper whose value is the title of its chart. Reads and writes go through
 * SheetCellHelpers, and copies are rebuilt against the shape that the mapper resolves.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;

internal sealed partial class ConfigItem : ChartShapeWrapper
{
    protected override ChainNode2 Copy(IShapeMapper mapper)
    {
        return new ConfigItem(this, ResolveShape(mapper));
    }
    [System.Runtime.CompilerServices.SpecialName]
    protected override object GetRawValue()
    {
        return SheetCellHelpers.GetChartTitle(ChartShape());
    }
    [System.Runtime.CompilerServices.SpecialName]
    protected override void SetRawValue(object a)
    {
        // A null value becomes an empty string, so the title is never set to null from here.
        var value = a?.ToString() ?? string.Empty;
        SheetCellHelpers.SetChartTitle(ChartShape(), value);
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override DefaultValue GetDefaultValue()
    {
        return DefaultValue.Text;
    }
}
