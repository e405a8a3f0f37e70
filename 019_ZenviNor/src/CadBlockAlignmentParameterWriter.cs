/*
 * Writes a block alignment parameter object: the base block-parameter data first, then a group-100
 * subclass marker, then each alignment parameter in list order, keyed by its own type.
 */
using System;
using System.Text;
using ZenviNor.FileFormats.Cad;

internal sealed class CadBlockAlignmentParameterWriter : BlockParametersWriter
{
	protected override void WriteSubclassData(ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject baseObj, CadFileWriter output)
	{
		base.WriteSubclassData(baseObj, output);
		ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockAligmentParameter obj = (ZenviNor.FileFormats.Cad.CadObjects.Blocks.CadBlockAligmentParameter)baseObj;
		// In DXF, group code 100 marks a subclass, so it is written before the parameters that
		// belong to that subclass.
		output.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad100, ResourceStrings2.GetString(-923313470));
		foreach (ZenviNor.FileFormats.Cad.CadParameters.CadParameter param in obj.BlockAligmentParameterList)
		{
			output.WriteAttribute(param.Type, param, false);
		}
	}
}
