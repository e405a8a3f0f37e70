using System;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
    ///<summary>
    /// ENTITY IfcSlabType
    ///  SUBTYPE OF (IfcBuildingElementType);
    ///      PredefinedType                : IfcSlabTypeEnum;
    ///END_ENTITY; 
    /// 
    /// The IfcSlabType defines a list of properties that are common to all occurrences of itself (of the same type).
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcSlabType2X3 : IfcBuildingElementType2X3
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
