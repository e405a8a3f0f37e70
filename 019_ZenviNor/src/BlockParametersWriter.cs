/*
 * Writes the subclass data of a two-point block parameter object. After the base output it writes
 * two code-100 strings from the resource table, with the optional 280 and 281 attributes between
 * them. It then copies the second xdata entry's code/value pairs as they are, and writes each
 * listed parameter under its own type code.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;

internal abstract class BlockParametersWriter : CadWriterBase
{
	protected override void WriteSubclassData(CadBaseObject cadObject, CadFileWriter writer)
	{
		base.WriteSubclassData(cadObject, writer);
		CadBlock2PtParameters cadBlock2PtParameters = (CadBlock2PtParameters)cadObject;
		writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad100, ResourceStrings2.GetString(-923313818));
		writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad280, cadBlock2PtParameters.Attribute280);
		writer.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad281, cadBlock2PtParameters.Attribute281);
		writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad100, ResourceStrings2.GetString(-923313839));
		// Xdatas[1] requires at least two xdata entries. An empty DataList writes nothing here.
		foreach (ZenviNor.FileFormats.Cad.CadCodeValue data in cadBlock2PtParameters.XdataContainer.Xdatas[1].DataList)
		{
			writer.WriteCodeValue(data);
		}
		foreach (ZenviNor.FileFormats.Cad.CadParameters.CadParameter block2PtParameter in cadBlock2PtParameters.Block2PtParameterList)
		{
			writer.WriteAttribute(block2PtParameter.Type, block2PtParameter, false);
		}
	}
}
