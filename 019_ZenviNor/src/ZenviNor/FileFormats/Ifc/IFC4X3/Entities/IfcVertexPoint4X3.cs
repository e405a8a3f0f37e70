using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFCModel;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    ///<summary>
    /// Diagram https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcVertexPoint.htm
    ///</summary>   
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcVertexPoint4X3 : IfcVertex4X3   
    { 

        /// <summary> 
        /// Gets or sets the VertexGeometry. 
        /// </summary> 
        /// <value> 
        /// The VertexGeometry. 
        /// </value> 
        [EntityAttribute] 
        public IfcPoint4X3 VertexGeometry { get ; set; }
    } 
}
