namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System;
    using System.Linq;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcExternalSpatialElement4 : IfcExternalSpatialStructureElement4
    {
        /// <summary>
        /// Identifies the predefined types of an external special element from which the type required may be set.
        /// </summary>
        private IfcExternalSpatialElementTypeEnum4? predefinedType;
        [EntityAttributeAttribute]
        public IfcExternalSpatialElementTypeEnum4? PredefinedType
        {
            get
            {
                return predefinedType;
            }
            set
            {
                predefinedType = value;
            }
        }
        /// <summary>
        /// Inverse attribute to IfcRelSpaceBoundary. Pointer to the IfcSpace or IfcExternalSpatialElement that represents the inside of the boundary.
        /// </summary>
        private bool IsRelatingSpaceOf(IfcRelSpaceBoundary4 boundary)
        {
            if (boundary.RelatingSpace == null)
                return false;
            IfcSpaceBoundarySelect4 relatingSpace = boundary.RelatingSpace;
            return relatingSpace.Equals((object)this);
        }
    }
}
