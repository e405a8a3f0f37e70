using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFCModel;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    ///<summary>
    /// Diagram https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcVirtualGridIntersection.htm
    ///</summary>   
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcVirtualGridIntersection4X3 : IfcEntityBase   
    { 

        /// <summary> 
        /// Gets or sets the IntersectingAxes. 
        /// </summary> 
        /// <value> 
        /// The IntersectingAxes. 
        /// </value> 
        [EntityAttribute] 
        [TypeReference(TargetType = typeof(IfcGridAxis4X3))]
        public IfcCollection<IfcGridAxis4X3> IntersectingAxes { get ; set; }
        /// <summary> 
        /// Gets or sets the OffsetDistances. 
        /// </summary> 
        /// <value> 
        /// The OffsetDistances. 
        /// </value> 
        [EntityAttribute] 
        [TypeReference(TargetType = typeof(IfcLengthMeasure4X3))]
        public IfcCollection<IfcLengthMeasure4X3> OffsetDistances { get ; set; }
    } 
}
