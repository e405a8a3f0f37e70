using System;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.Linq;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
///Supertype: <see cref = "T:ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcEntityBase" />
///</summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcMaterialUsageDefinition : IfcEntityBase
    {
        /// <summary>
///Inverse relation from <see cref="IfcRelAssociatesMaterial"/>.
///</summary>
        private bool IsDefiningType(IfcRelAssociatesMaterial relAssociatesMaterial)
        {
            if (relAssociatesMaterial.RelatingMaterial == null)
                return false;
            return relAssociatesMaterial.RelatingMaterial.Equals(this);
        }
    }
}
