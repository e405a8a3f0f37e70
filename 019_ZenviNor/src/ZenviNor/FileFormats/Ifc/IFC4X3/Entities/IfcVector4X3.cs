using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFCModel;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    ///<summary>
    /// Diagram https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcVector.htm
    ///</summary>   
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcVector4X3 : IfcGeometricRepresentationItem4X3   
    { 

        /// <summary> 
        /// Gets or sets the Orientation. 
        /// </summary> 
        /// <value> 
        /// The Orientation. 
        /// </value> 
        [EntityAttribute] 
        public IfcDirection4X3 Orientation { get ; set; }
        /// <summary> 
        /// Gets or sets the Magnitude. 
        /// </summary> 
        /// <value> 
        /// The Magnitude. 
        /// </value> 
        [EntityAttribute] 
        public IfcLengthMeasure4X3 Magnitude { get ; set; }
    } 
}
