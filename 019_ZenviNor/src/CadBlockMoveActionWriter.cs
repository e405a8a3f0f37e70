/*
 * Writes a block move action's subclass data: the base action fields, then a Cad100 attribute,
 * then each element parameter under its own type.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;
using ZenviNor.FileFormats.Cad.CadParameters;

#pragma warning disable 1591

internal sealed class CadBlockMoveActionWriter : BlockActionWriter
{
protected 	override 	void WriteSubclassData(CadBaseObject obj, CadFileWriter writer)
{
base.WriteSubclassData(obj, writer);
// The cast throws InvalidCastException for any other object.
CadBlockMoveAction moveAction = (CadBlockMoveAction)obj;
writer.WriteAttribute(CadEntityAttribute.Cad100, ResourceStrings2.GetString(-923313197)); foreach (CadParameter parameter in moveAction.CadBlockMoveActionElements)
{
writer.WriteAttribute(parameter.Type, parameter, false);}}
}
