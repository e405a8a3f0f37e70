using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    using System.Linq;

    

    /// <summary>
    /// UsedIn: IfcPropertySetDefinition | IfcPropertySetTemplate.
    /// 
    ///  HISTORY: New entity in IFC2x2
    /// 
    /// In the abstract supertype all attributes are optional, in each (non-abstract) subtype all attributes are mandatory.
    /// 
    ///  NOTE:	The concept of a property definition has been introduced for the definition of properties that are related to a single object (specific properties). It is now also used (as an object, not as a relationship) to provide a semantic definition (template) that is applicable to objects by being related to them through the IfcRelDefinesByTemplate relationship. In that case, it is only used as a template to predefine properties (name, type, possible value) and not to assign property values to an object (the later being provided by the IfcRelDefinesByProperties relationship). Properties that where assigned to a single object are now treated (in IFC2x2) as specific properties and any property bound to more than one object will now be treated as a **Soft type** to which objects are related. To determine properties assigned to an object, all type definitions (via IfcRelDefinesByObject) have to be checked (and there supertypes as well), as well as the occurrence of properties, either directly assigned, or to types.
    /// 
    /// 
    /// 
    ///  IfcPropertyDefinition defines the root class from which property sets using simple properties, complex properties (for IFC2x2), or property sets templates (for IFC2x4), and type style property bindings (for IFC4) can be defined.
    /// 
    /// 
    /// <blockquote class="ifc-gray-box">
    ///
    /// 
    ///  EXAMPLE:  An example would be the specification in a template (Soft type) for a type of window that the color of the window frame should be determined by a certain purple RAL color, while the color of a specific window (specific) of that type should be determined by blue RAL color.
    /// </blockquote>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcPropertyDefinition4 : IfcRoot4
    {
        
        
        private bool IsDeclaredBy(IfcRelDeclares4 inverse)
        {
            return inverse.RelatedDefinitions != null && inverse.RelatedDefinitions.Select(delegate(IfcDefinitionSelect4 o) { return o.Value; }).Contains(this);
        }
        private bool IsAssociatedBy(IfcRelAssociates4 inverse)
        {
            return inverse.RelatedObjects != null && inverse.RelatedObjects.Select(delegate(IfcDefinitionSelect4 o) { return o.Value; }).Contains(this);
        }
    }
}
