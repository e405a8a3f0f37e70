using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// Definition from IFC4.3.ADD1. The IfcTypeResource defines attributes common to all occurrences based upon that type.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
    public abstract class IfcTypeResource4X3 : IfcTypeObject4X3
    {
        private bool IsAssignedToThisResource(IfcRelAssignsToResource4X3 relation)
        {
            if (relation.RelatingResource == null)
            {
                return false;
            }
            return relation.RelatingResource.Equals((object)this);
        }
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier4X3 identification = default(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier4X3);
        /// <summary>
        /// Definition from IFC4.3.ADD1. A reference identifier given to the type by the creator of the design.
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier4X3 Identification { get => identification; set => identification = value; }
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcText4X3 longDescription = default(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcText4X3);
        /// <summary>
        /// Definition from IFC4.3.ADD1. Extended definition for type given to the resource type by its creator.
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcText4X3 LongDescription { get => longDescription; set => longDescription = value; }
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 resourceType = default(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3);
        /// <summary>
        /// Definition from IFC4.3.ADD1. The predefined type provides a means for token extension. Users may define local types via a user defined property set with a single value list property named 'PredefinedType'.
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 ResourceType { get => resourceType; set => resourceType = value; }
    }
}
