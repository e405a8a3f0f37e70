using System;
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.StepParser;
using ZenviNor.FileFormats.Ifc.IFC4.Collections;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public abstract class IfcMaterialUsageDefinition4 : IfcEntityBase
{
    private bool WR11(IfcRelAssociatesMaterial4 @ref)
    {
        return (@ref.RelatingMaterial != null) && (@ref.RelatingMaterial.Equals(this));
    }
}
