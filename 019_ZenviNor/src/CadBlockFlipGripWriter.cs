/*
 * Writes a block flip grip's own subclass data after the base grip writer's output. It writes a
 * subclass marker attribute first, then every parameter in BlockFlipGripParameterList in list
 * order.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;
using ZenviNor.FileFormats.Cad.CadParameters;

internal sealed class CadBlockFlipGripWriter : BlockGripWriter
{
	protected override void WriteSubclassData(CadBaseObject baseObject, CadFileWriter writer)
	{
		base.WriteSubclassData(baseObject, writer);
		CadBlockFlipGrip cadBlockFlipGrip = (CadBlockFlipGrip)baseObject;
		writer.WriteAttribute(CadEntityAttribute.Cad100, ResourceStrings2.GetString(-923313539));
		foreach (CadParameter cadParameter in cadBlockFlipGrip.BlockFlipGripParameterList)
		{
			writer.WriteAttribute(cadParameter.Type, cadParameter, false);
		}
	}
}
