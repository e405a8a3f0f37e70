using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFCModel;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    ///<summary>
    /// Diagram https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcUnitAssignment.htm
    ///</summary>   
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcUnitAssignment4X3 : IfcEntityBase   
    { 

        /// <summary> 
        /// Gets or sets the Units. 
        /// </summary> 
        /// <value> 
        /// The Units. 
        /// </value> 
        [EntityAttribute] 
        [TypeReference(TargetType = typeof(IfcUnit4X3))]
        public IfcCollection<IfcUnit4X3> Units { get ; set; }
    } 
}
