using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// IfcBoundaryNodeConditionWarping
    ///
    /// 
    /// The IfcBoundaryNodeConditionWarping is used to specify the linear, rotational, and warping stiffnesses of all the three positional, all three rotational, and warping degrees of freedom of a node in a structural model. It is the same as IfcBoundaryNodeCondition except that it includes a warping degree of freedom and stiffness. The availability of rotational stiffnesses about the three axes and the warping stiffness should be consistent with the connection type of the node element (if applicable). 
    /// 
    /// 
    /// 
    /// The freedom of a node in three cartesian directions is by definition independent from the node element definitions. The omission of the property for linear stiffness in any of the directions indicates infinitive stiffness (total restraint). Omission of the linear stiffness property declares no specific statement about the available rotational stiffness of that node.
    /// 
    /// 
    /// 
    /// HISTORY New entity in IFC Release 2.x.
    /// 
    /// 
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBoundaryNodeConditionWarping : IfcBoundaryNodeCondition
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcWarpingMomentMeasure warpingStiffness;

        // WarpingStiffness
        /// <summary>
        /// The stiffnesses of the node about the provided degrees of freedom. If omitted with respect to the warping degree of freedom, then the warping stiffness is required to be included as non-existent.
        /// </summary>		
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcWarpingMomentMeasure WarpingStiffness
        {
            get
            {
                return warpingStiffness;
            }

            set
            {
                warpingStiffness = value; }
        }
    }

}
