using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// Planar force load is used for distributed loads on surface members and on structural curve members where
    ///curved in the horizontal plane.
	///</summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcStructuralLoadPlanarForce : IfcStructuralLoadStatic
    {
        private IfcPlanarForceMeasure planarForceX;

		/// <summary>
		/// Applied load in the local x direction.
		///</summary>
        [zkb]
        public IfcPlanarForceMeasure PlanarForceX
        {
            get
            {
                return planarForceX;
            }
            set
            {
                planarForceX = value;
            }
        }
        private IfcPlanarForceMeasure planarForceY;

		/// <summary>
		/// Applied load in the local y direction.
		///</summary>
        [zkb]
        public IfcPlanarForceMeasure PlanarForceY
        {
            get
            {
                return planarForceY;
            }
            set
            {
                planarForceY = value;
            }
        }
        private IfcPlanarForceMeasure planarForceZ;

		/// <summary>
		/// Applied load in the local z direction.
		///</summary>
        [zkb]
        public IfcPlanarForceMeasure PlanarForceZ
        {
            get
            {
                return planarForceZ;
            }
            set
            {
                planarForceZ = value;
            }
        }
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
