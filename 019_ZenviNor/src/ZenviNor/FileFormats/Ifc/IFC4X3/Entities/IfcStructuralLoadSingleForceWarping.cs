using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// A single force load with an additional warping moment.
	///</summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcStructuralLoadSingleForceWarping : IfcStructuralLoadSingleForce
    {
        private IfcWarpingMomentMeasure warpingMoment;

		/// <summary>
		/// Applied bimoment about local x direction.
		///</summary>
        [zkb]
        public IfcWarpingMomentMeasure WarpingMoment
        {
            get
            {
                return warpingMoment;
            }
            set
            {
                warpingMoment = value;
            }
        }
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
