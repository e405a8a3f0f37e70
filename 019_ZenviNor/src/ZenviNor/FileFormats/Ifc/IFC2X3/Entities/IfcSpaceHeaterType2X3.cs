using System;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
    ///<summary>
    /// ENTITY IfcSpaceHeaterType;
    ///  SUBTYPE OF IfcEnergyConversionDeviceType;
    ///      PredefinedType                  : IfcSpaceHeaterTypeEnum;
    ///  END_ENTITY; 
    /// 
    /// The IfcSpaceHeaterType defines a list of properties that are common to all occurrences of itself (of the same type).
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcSpaceHeaterType2X3 : IfcEnergyConversionDeviceType2X3
    {
        private Nullable<IfcSpaceHeaterTypeEnum2X3> predefinedType;

        /// <summary>
        /// 
        ///          Predefined types for a space heater.
        /// </summary>
        [EntityAttributeAttribute]
        public Nullable<IfcSpaceHeaterTypeEnum2X3> PredefinedType
        {
            get { return this.predefinedType; }
            set { this.predefinedType = value; }
        }
    }
}
