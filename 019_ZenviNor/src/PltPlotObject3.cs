/*
 * Supplies fixed metadata for a PLT plotter configuration command: a resource-string name,
 * configuration, none and plotter keys, a DefaultPlotComponent parser, and a supported flag that
 * is always true.
 */
using ZenviNor.FileFormats.Plt.PltParsers.PltParser;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;

sealed partial class PltPlotObject3 : EntityTemplate
{
    internal override string GetFormatName() { return ResourceStrings2.GetString(-923456041); }
    internal override CommandKind2 GetPrimaryKey() { return CommandKind2.Configuration; }
    internal override LineCap2 GetSecondaryKey() { return LineCap2.None; }
    internal override FamilyKind GetTertiaryKey() { return FamilyKind.Plotter; }
    internal override PlotParserBase CreateParser() { return new DefaultPlotComponent(); }
    internal override bool IsSupported() { return true; }
    /// <summary>
    /// Parsing produces no plot object, so callers always receive null through the out parameter.
    /// </summary>
    internal override void ParseObject(ref PltPlotProperties properties, out PltPlotObject plotObject) { plotObject = null; }
    /// <summary>
    /// Creates a new instance of this same type with the given scale and flag.
    /// </summary>
    protected override EntityTemplate CreateInstance(double scale, bool flag) { PltPlotObject3 instance = new PltPlotObject3(scale, flag); return instance; }
}
