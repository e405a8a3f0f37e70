/*
 * Writes the subclass data for CadAcDbAssocNetwork objects. The base writer's output comes first,
 * then each parameter in AccosActionsList under its own Type code, then a 100-group marker taken
 * from the resource strings, and last each parameter in AccosNetworkList. The marker therefore
 * always sits between the two lists.
 */
using System;

#region Used namespaces

using global::ZenviNor;
#endregion

internal sealed class CadAcDbAssocNetworkHandler : CadObjectWriter2
{
    #region Properties

    protected override string GetTypeName()
    {
        return ResourceStrings2.GetString(-923313708);
    }
    #endregion

    #region Methods

    protected override void WriteSubclassData(ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject entity, CadFileWriter writer)
    {
        // The cast throws InvalidCastException if any other object type reaches this writer,
        // before anything is written.
        ZenviNor.FileFormats.Cad.CadObjects.Assoc.CadAcDbAssocNetwork entity1 = (ZenviNor.FileFormats.Cad.CadObjects.Assoc.CadAcDbAssocNetwork)entity;
        base.WriteSubclassData(entity, writer);
        foreach (ZenviNor.FileFormats.Cad.CadParameters.CadParameter item in entity1.AccosActionsList)
        {
            writer.WriteAttribute(item.Type, item, false);
        }
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad100, ResourceStrings2.GetString(-923313746));
        foreach (ZenviNor.FileFormats.Cad.CadParameters.CadParameter item in entity1.AccosNetworkList)
        {
            writer.WriteAttribute(item.Type, item, false);
        }
    }
    #endregion
}
