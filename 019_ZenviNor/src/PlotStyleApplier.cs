/*
 * Writes nothing for the no-plot step, and writes shade plot mode, resolution level and custom DPI
 * as three small ints.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal class PlotStyleApplier : PlotSettingsWriter
{
  protected override void ApplyNoPlotValues()
  {
  }

  protected override void __n75b05798ed03493a8e14affa()
  {
    this.WriteSmallInt((short) this.bgom.ShadePlotMode);
    this.WriteSmallInt((short) this.bgom.ShadePlotResolutionLevel);
    this.WriteSmallInt(this.bgom.ShadePlotCustomDpi);
  }
}
