using System;

using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcPropertyDefinition : IfcRoot
    {
        private bool IsAssociatedBy(IfcRelAssociates association)
        {
            if (association.RelatedObjects == null)
            {
                return false;
            }
            return association.RelatedObjects.Contains(this);
        }
    }
}
