using System;
using System.CodeDom.Compiler;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines the instance attribute values for an <see cref="IfcPropertySetDefinition2X3"/>.
    /// ENTITY IfcPropertySetDefinition
    ///  ABSTRACT SUPERTYPE;
    /// INVERSE
    ///   PropertyDefinitionOf : IfcRelDefinesByProperties FOR RelatingPropertyDefinition;
    ///   DefinesType : IfcTypeObject FOR HasPropertySets;
    /// END_ENTITY; -- IfcPropertySetDefinition
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcPropertySetDefinition2X3 : IfcPropertyDefinition2X3
    {

        private bool PropertyDefinitionOf(IfcRelDefinesByProperties2X3 inverseValue)
        {
            return (((inverseValue.RelatingPropertyDefinition) != (null))) && ((inverseValue.RelatingPropertyDefinition.Equals(this)));
        }

        private bool DefinesType(IfcTypeObject2X3 inverseValue)
        {
            return (((inverseValue.HasPropertySets) != (null))) && ((inverseValue.HasPropertySets.Contains(this)));
        }
    }
}
