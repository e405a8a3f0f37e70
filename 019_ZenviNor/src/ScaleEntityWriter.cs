/*
 * Writes a SCALE entity. The base subclass data goes first, then the units code, scale name, paper
 * and drawing unit values and the current flag, each written through WriteOptionalAttribute under
 * its own group code.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class ScaleEntityWriter : CadObjectWriter2
{
	protected override string DwgEntityName
	{
		get
		{
			return "SCALE";
		}
	}

	protected override void WriteSubclassData(CadBaseObject cadObject, CadFileWriter writer)
	{
		base.WriteSubclassData(cadObject, writer);
		CadScale cadScale = (CadScale)cadObject;
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad070, cadScale.UnitsCode);
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad300, cadScale.ScaleName);
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad140, cadScale.PaperUnitsValue);
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad141, cadScale.DrawingUnitsValue);
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad290, cadScale.IsCurrentFlag);
	}
}
