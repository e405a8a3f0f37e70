/*
 * Writes the dimension override context data of an object after the shared context data. The
 * object is cast to the dimension context type. Its style name, text placement, tolerance,
 * precision and fit settings are then written as coded attributes in a fixed order, with two
 * subclass markers under code 100 splitting the record.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;

internal sealed class DimensionContextWriter : ObjectContextDataWriter
{
	protected override void WriteSubclassData(CadBaseObject obj, CadFileWriter writer)
	{
		// The base data goes first so that the shared fields come before the subclass markers
		// written here.
		base.WriteSubclassData(obj, writer);
		// This is a cast, not a type test, so any other object type throws InvalidCastException.
		var contextData = (CadAcDbAlDimObjectContextData)obj;
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad340, contextData.ScaleName);
		writer.WriteAttribute(100, "AcDbAlDimOverrideContextData");
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad002, contextData.DimStyleName);
		writer.WriteAttribute(CadEntityAttribute.Cad293, contextData.UseDefaultTextPosition);
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, contextData.TextPosition);
		writer.WriteAttribute(CadEntityAttribute.Cad294, contextData.TextAboveLine);
		writer.WriteAttribute(CadEntityAttribute.Cad140, contextData.TextHeight, false);
		writer.WriteAttribute(CadEntityAttribute.Cad298, contextData.ArrowsOutside);
		writer.WriteAttribute(CadEntityAttribute.Cad291, contextData.TextInsideLine);
		writer.WriteAttribute(CadEntityAttribute.Cad070, contextData.TextFit);
		writer.WriteAttribute(CadEntityAttribute.Cad292, contextData.TextInside);
		writer.WriteAttribute(CadEntityAttribute.Cad071, contextData.ToleranceFormat);
		writer.WriteAttribute(CadEntityAttribute.Cad280, contextData.Precision);
		writer.WriteAttribute(CadEntityAttribute.Cad295, contextData.ToleranceEnabled);
		writer.WriteAttribute(CadEntityAttribute.Cad296, contextData.AlternateUnitsEnabled);
		writer.WriteAttribute(CadEntityAttribute.Cad297, contextData.ForceLineInside);
		writer.WriteAttribute(100, "AcDbOverrideEntryData");
		// The aligned point is written with three codes, while the text position uses two.
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, contextData.AlignedPoint);
	}
}
