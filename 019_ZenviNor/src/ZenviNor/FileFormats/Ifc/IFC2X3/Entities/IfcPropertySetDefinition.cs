using System;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcPropertySetDefinition : IfcPropertyDefinition
    {
        private bool IsDefiningRelation(IfcRelDefinesByProperties relation)
        {
            return !ReferenceEquals(relation.RelatingPropertyDefinition, null) && relation.RelatingPropertyDefinition.Equals(this);
        }

        private bool IsDefiningType(IfcTypeObject typeObject)
        {
            return typeObject.HasPropertySets != null && typeObject.HasPropertySets.Contains(this);
        }
    }
}
