using System;
using System.Linq;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// <para>
    /// IfcPropertyDefinition defines the super type for all property sets and for all property set templates. It
    /// is used to extend all product objects in a generic manner.
    /// </para>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcPropertyDefinition2X3 : IfcRoot2X3
    {
        /// <summary>
        /// Determines whether this property definition is one of the related objects of the given relationship.
        /// </summary>
        private bool IsRelatedObjectOf(IfcRelAssociates2X3 relationship)
        {
            IfcRelAssociates2X3 value = relationship;
            if ((value.RelatedObjects != null))
            {
                return relationship.RelatedObjects.Contains(this);
            }
            else
            {
                return false;
            }
        }
    }
}
