/*
 * Writes the subclass data of a block rotate action in a fixed order: the base writer's data, the
 * base point, a Cad100 subclass marker, and then each rotation parameter under its own type code.
 */
using System;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;
using ZenviNor.FileFormats.Cad.CadParameters;


internal sealed class CadBlockRotateActionHandler : BlockActionWriter
{
  protected override void WriteSubclassData(CadBaseObject cadObject, CadFileWriter writer)
  {
    base.WriteSubclassData(cadObject, writer);
    CadBlockRotateAction blockRotateAction = (CadBlockRotateAction) cadObject;
    this.WriteBasePointData(blockRotateAction, writer);
    writer.WriteAttribute(CadEntityAttribute.Cad100, ResourceStrings2.GetString(-923313303));
    foreach (CadParameter cadParameter in blockRotateAction.CadBlockRotationAction)
      writer.WriteAttribute(cadParameter.Type, cadParameter, false);
  }
}
