using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// Definition from IFC4.3.ADD1. The IfcTypeProduct defines a general type specification, which is used for all subtypes of IfcProduct (like elements, furnishings and systems), and which defines attributes common to all occurrences based upon that type. For instance this subtype is used to define the "Exterior Wall - 102MM Brick", from which multiple instances may be created.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
    public class IfcTypeProduct4X3 : IfcTypeObject4X3
    {
        private IfcCollection<IfcRepresentationMap4X3> representationMaps = default(IfcCollection<IfcRepresentationMap4X3>);
        /// <summary>
        /// Definition from IFC4.3.ADD1. The representation maps specify the shape representation of the type product. The IfcTypeProduct object is a logical definitional object, not the physical one.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcRepresentationMap4X3))]
        public IfcCollection<IfcRepresentationMap4X3> RepresentationMaps { get => representationMaps; set => representationMaps = value; }
        private bool IsAssignedToThisProduct(IfcRelAssignsToProduct4X3 relation)
        {
            if (relation.RelatingProduct == null)
            {
                return false;
            }
            return relation.RelatingProduct.Equals((object)this);
        }
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 tag = default(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3);
        /// <summary>
        /// Definition from IFC4.3.ADD1. This is the identifier (or mark) that is directly marked on the occurrences of products using this type. While the Name attribute must be unique across all types, but the Tag attribute is not necessarily unique across all occurrences of a particular type.
        /// Note: In common usage the terms "Name" and "Mark" attributes map respectively to "Type" and "Tag". In the absence of separate attributes from applications (e.g. IfcRoom.Name and IfcRoom.Number) then these should also be mapped in the same way.
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 Tag { get => tag; set => tag = value; }
    }
}
