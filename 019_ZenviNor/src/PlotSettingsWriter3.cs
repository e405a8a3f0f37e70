/*
 * Writes a plot settings object. The base class writes its shared data first; the object is then
 * cast to CadPlotSettings, and each property goes to the CadFileWriter under its attribute code in
 * a fixed sequence. Two-part values such as origins and window corners use overloads that take a
 * pair of codes. The shade plot handle is the only value written through WriteOptionalAttribute.
 */
using System.Text;
internal class PlotSettingsWriter3 : CadObjectWriter2
{
[System.Runtime.CompilerServices.SpecialName]
protected override string __nccee5204db7a81a8c7f43a5f()
{
return ResourceStrings2.GetString(-923312243);
}
///<summary>
///Writes the plot settings data.
///</summary>
///<param name="objectToWrite">The object to write.</param>
///<param name="streamContainer">The stream container.</param>
protected override void WriteSubclassData(ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject objectToWrite, CadFileWriter streamContainer)
{
// Runs first so that the shared fields come before the plot settings fields in the output.
base.WriteSubclassData(objectToWrite, streamContainer);
// The cast throws InvalidCastException for any other object type, so only CadPlotSettings
// instances may be passed here.
ZenviNor.FileFormats.Cad.CadObjects.CadPlotSettings cadObject = (ZenviNor.FileFormats.Cad.CadObjects.CadPlotSettings)objectToWrite;
streamContainer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad001, cadObject.PageSetupName);
streamContainer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad002, cadObject.PrinterOrConfigurationFileName);
streamContainer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad004, cadObject.PaperSize);
streamContainer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad006, cadObject.PlotViewName);
// The four margins and the paper width and height are written with the extra false argument. The
// same applies to both scale parts and to StandardScaleTypeFactor below.
streamContainer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, cadObject.LeftSideSize, false);
streamContainer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad041, cadObject.BottomSize, false);
streamContainer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad042, cadObject.RightSideSize, false);
streamContainer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad043, cadObject.TopSize, false);
streamContainer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad044, cadObject.PlotPaperSize.Width, false);
streamContainer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad045, cadObject.PlotPaperSize.Height, false);
// One value is split across a pair of codes, for example Cad046 and Cad047 for PlotOrigin. Both
// window corners and PaperImageOrigin follow the same pattern.
streamContainer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad046, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad047, cadObject.PlotOrigin);
streamContainer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad048, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad049, cadObject.PlotWindowArea1);
streamContainer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad140, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad141, cadObject.PlotWindowArea2);
streamContainer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad142, cadObject.CustomPrintScaleNumerator, false);
streamContainer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad143, cadObject.CustomPrintScaleDenominator, false);
// The gk* fields go out as they stand under codes Cad070 and Cad072 to Cad077, with no Cad071.
// CurrentStyleSheet (Cad007) and StandardScaleTypeFactor (Cad147) sit between them, and this
// interleaving sets the output order.
streamContainer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad070, cadObject.gkbn);
streamContainer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad072, cadObject.gkbm);
streamContainer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad073, cadObject.gkbl);
streamContainer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad074, cadObject.gkbk);
streamContainer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad007, cadObject.CurrentStyleSheet);
streamContainer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad075, cadObject.gkbj);
streamContainer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad147, cadObject.StandardScaleTypeFactor, false);
streamContainer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad076, cadObject.gkbi);
streamContainer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad077, cadObject.gkbh);
streamContainer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad078, cadObject.ShadePlotCustomDpi);
streamContainer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad148, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad149, cadObject.PaperImageOrigin);
streamContainer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad333, cadObject.ShadePlotHandle);
}
}
