using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// A linear force load applied over the full length of the member to which it is applied.
	///</summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcStructuralLoadLinearForce : IfcStructuralLoadStatic
    {
        private IfcLinearForceMeasure linearForceX;

		/// <summary>
		/// Applied load in local x direction.
		///</summary>
        [zkb]
        public IfcLinearForceMeasure LinearForceX
        {
            get
            {
                return linearForceX;
            }
            set
            {
                linearForceX = value;
            }
        }
        private IfcLinearForceMeasure linearForceY;

		/// <summary>
		/// Applied load in local y direction.
		///</summary>
        [zkb]
        public IfcLinearForceMeasure LinearForceY
        {
            get
            {
                return linearForceY;
            }
            set
            {
                linearForceY = value;
            }
        }
        private IfcLinearForceMeasure linearForceZ;

		/// <summary>
		/// Applied load in local z direction.
		///</summary>
        [zkb]
        public IfcLinearForceMeasure LinearForceZ
        {
            get
            {
                return linearForceZ;
            }
            set
            {
                linearForceZ = value;
            }
        }
        private IfcLinearMomentMeasure linearMomentX;

		/// <summary>
		/// Applied bending moment about local x direction.
		///</summary>
        [zkb]
        public IfcLinearMomentMeasure LinearMomentX
        {
            get
            {
                return linearMomentX;
            }
            set
            {
                linearMomentX = value;
            }
        }
        private IfcLinearMomentMeasure linearMomentY;

		/// <summary>
		/// Applied bending moment about local y direction.
		///</summary>
        [zkb]
        public IfcLinearMomentMeasure LinearMomentY
        {
            get
            {
                return linearMomentY;
            }
            set
            {
                linearMomentY = value;
            }
        }
        private IfcLinearMomentMeasure linearMomentZ;

		/// <summary>
		/// Applied bending moment about local z direction.
		///</summary>
        [zkb]
        public IfcLinearMomentMeasure LinearMomentZ
        {
            get
            {
                return linearMomentZ;
            }
            set
            {
                linearMomentZ = value;
            }
        }
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
