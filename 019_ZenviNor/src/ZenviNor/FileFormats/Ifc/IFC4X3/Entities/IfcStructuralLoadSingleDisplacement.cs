using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// A single displacement load is a specified restraint displacement applied at a point on a structural member.
	///</summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcStructuralLoadSingleDisplacement : IfcStructuralLoadStatic
    {
        private IfcLengthMeasure displacementX;

		/// <summary>
		/// Displacement in the local x direction.
		///</summary>
        [zkb]
        public IfcLengthMeasure DisplacementX
        {
            get
            {
                return displacementX;
            }
            set
            {
                displacementX = value;
            }
        }
        private IfcLengthMeasure displacementY;

		/// <summary>
		/// Displacement in the local y direction.
		///</summary>
        [zkb]
        public IfcLengthMeasure DisplacementY
        {
            get
            {
                return displacementY;
            }
            set
            {
                displacementY = value;
            }
        }
        private IfcLengthMeasure displacementZ;

		/// <summary>
		/// Displacement in the local z direction.
		///</summary>
        [zkb]
        public IfcLengthMeasure DisplacementZ
        {
            get
            {
                return displacementZ;
            }
            set
            {
                displacementZ = value;
            }
        }
        private IfcPlaneAngleMeasure rotationalDisplacementRX;

		/// <summary>
		/// Rotation about the local x axis.
		///</summary>
        [zkb]
        public IfcPlaneAngleMeasure RotationalDisplacementRX
        {
            get
            {
                return rotationalDisplacementRX;
            }
            set
            {
                rotationalDisplacementRX = value;
            }
        }
        private IfcPlaneAngleMeasure rotationalDisplacementRY;

		/// <summary>
		/// Rotation about the local y axis.
		///</summary>
        [zkb]
        public IfcPlaneAngleMeasure RotationalDisplacementRY
        {
            get
            {
                return rotationalDisplacementRY;
            }
            set
            {
                rotationalDisplacementRY = value;
            }
        }
        private IfcPlaneAngleMeasure rotationalDisplacementRZ;

		/// <summary>
		/// Rotation about the local z axis.
		///</summary>
        [zkb]
        public IfcPlaneAngleMeasure RotationalDisplacementRZ
        {
            get
            {
                return rotationalDisplacementRZ;
            }
            set
            {
                rotationalDisplacementRZ = value;
            }
        }
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
