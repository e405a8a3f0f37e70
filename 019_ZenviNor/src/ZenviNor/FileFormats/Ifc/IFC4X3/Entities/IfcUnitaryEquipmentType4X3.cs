using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFCModel;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    ///<summary>
    /// Diagram https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcUnitaryEquipmentType.htm
    ///</summary>   
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcUnitaryEquipmentType4X3 : IfcEnergyConversionDeviceType4X3   
    { 

        /// <summary> 
        /// Gets or sets the PredefinedType. 
        /// </summary> 
        /// <value> 
        /// The PredefinedType. 
        /// </value> 
        [EntityAttribute] 
        public IfcUnitaryEquipmentTypeEnum4X3? PredefinedType { get ; set; }
    } 
}
