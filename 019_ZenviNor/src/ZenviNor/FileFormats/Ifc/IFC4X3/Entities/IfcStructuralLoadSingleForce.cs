using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// A single force load with forces and moments applied at a point.
	///</summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcStructuralLoadSingleForce : IfcStructuralLoadStatic
    {
        private IfcForceMeasure forceX;

		/// <summary>
		/// Applied load in the local x direction.
		///</summary>
        [zkb]
        public IfcForceMeasure ForceX
        {
            get
            {
                return forceX;
            }
            set
            {
                forceX = value;
            }
        }
        private IfcForceMeasure forceY;

		/// <summary>
		/// Applied load in the local y direction.
		///</summary>
        [zkb]
        public IfcForceMeasure ForceY
        {
            get
            {
                return forceY;
            }
            set
            {
                forceY = value;
            }
        }
        private IfcForceMeasure forceZ;

		/// <summary>
		/// Applied load in the local z direction.
		///</summary>
        [zkb]
        public IfcForceMeasure ForceZ
        {
            get
            {
                return forceZ;
            }
            set
            {
                forceZ = value;
            }
        }
        private IfcTorqueMeasure momentX;

		/// <summary>
		/// Applied bending moment about local x direction.
		///</summary>
        [zkb]
        public IfcTorqueMeasure MomentX
        {
            get
            {
                return momentX;
            }
            set
            {
                momentX = value;
            }
        }
        private IfcTorqueMeasure momentY;

		/// <summary>
		/// Applied bending moment about local y direction.
		///</summary>
        [zkb]
        public IfcTorqueMeasure MomentY
        {
            get
            {
                return momentY;
            }
            set
            {
                momentY = value;
            }
        }
        private IfcTorqueMeasure momentZ;

		/// <summary>
		/// Applied bending moment about local z direction.
		///</summary>
        [zkb]
        public IfcTorqueMeasure MomentZ
        {
            get
            {
                return momentZ;
            }
            set
            {
                momentZ = value;
            }
        }
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
