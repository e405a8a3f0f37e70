using System;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
    ///<summary>
    /// ENTITY IfcSlab
    ///  SUBTYPE OF (IfcBuildingElement);
    ///      PredefinedType         : OPTIONAL IfcSlabTypeEnum;
    ///END_ENTITY; 
    /// 
    /// A slab is a component of a building that is horizontal (or inclined), usually planar, relatively thin in relation to its other two dimensions.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcSlab2X3 : IfcBuildingElement2X3
    {
        private Nullable<IfcSlabTypeEnum2X3> predefinedType;

        [EntityAttributeAttribute]
        public Nullable<IfcSlabTypeEnum2X3> PredefinedType
        {
            get { return this.predefinedType; }
            set { this.predefinedType = value; }
        }
    }
}
