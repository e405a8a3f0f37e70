using System.CodeDom.Compiler;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    ///<summary>
    /// Entity IfcElementQuantity definition.
    ///</summary>
    ///<remarks>
    /// The element quantities are the collections of quantities that are typically assigned to a part of a building, e.g. a floor, a wall or a window, and that are needed for estimating costs, and that may be extracted from or validated with a design host system.
    /// 
    ///  HISTORY : : Release IFC2x3.
    /// 
    /// Definition from IAI: 
    ///#HIDECONTENT
    /// 
    /// NOTE: Element quantities provide a means to relate quantities needed for cost calculation to elements of the product architecture aggregated into a spatial structure. Typical examples for the IfcElement instances being related to IfcELementQuantity are walls, windows, floors, etc. Example. The IfcElementQuantity is assigned to walls in order to express their total length, gross and net area and total volume.
    /// </remarks>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcElementQuantity : IfcPropertySetDefinition
    {
        /// <summary>
        /// The description of methods of take-off and measurement applied.
        ///  HISTORY : : Release IFC2x3.
        /// </summary>
        private IfcLabel fdlx;
        /// <summary>
        /// The description of methods of take-off and measurement applied.
        ///  HISTORY : : Release IFC2x3.
        /// </summary>
        [IfcPersistedProperty]
        public IfcLabel MethodOfMeasurement
        {
            get
            {
                return this.fdlx;
            }
            set
            {
                this.fdlx = value;
            }
        } 
        /// <summary>
        /// The collection of the individual physical quantity specifications qualifying an element occurrence.
        /// </summary>
        private IfcCollection<IfcPhysicalQuantity> fdly;
        /// <summary>
        /// The collection of the individual physical quantity specifications qualifying an element occurrence.
        /// </summary>
        [IfcPersistedProperty]
        [Aggregation(ItemType = typeof(IfcPhysicalQuantity))]
        public IfcCollection<IfcPhysicalQuantity> Quantities
        {
            get
            {
                return this.fdly;
            }
            set
            {
                this.fdly = value;
            }
        } 
    }
}
