using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Grammars.Extended;
using ZenviNor.System.Text;
using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Transform;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	/// Definition from IFC2X3: This load defines the imposed displacements on a structure which can also be referred to as support displacements. Note that all defined imposed displacements are defined with resepct to the global coordinate system.
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStructuralLoadSingleDisplacement : IfcStructuralLoadStatic
	{
		private IfcLengthMeasure displacementX;
		private IfcLengthMeasure displacementY;
		private IfcLengthMeasure displacementZ;
		private IfcPlaneAngleMeasure rotationalDisplacementRX;
		private IfcPlaneAngleMeasure rotationalDisplacementRY;
		private IfcPlaneAngleMeasure rotationalDisplacementRZ;
		
		///<summary>
		/// Imposed displacement on a structure in global X direction.
		///</summary>
		[zkb]
		public IfcLengthMeasure DisplacementX
		{
			get
			{
				IfcLengthMeasure result = this.displacementX;
				return result;
			}
			set
			{
				displacementX = value;
			}
		}
		
		///<summary>
		/// Imposed displacement on a structure in global Y direction.
		///</summary>
		[zkb]
		public IfcLengthMeasure DisplacementY
		{
			get
			{
				IfcLengthMeasure result = this.displacementY;
				return result;
			}
			set
			{
				displacementY = value;
			}
		}
		
		///<summary>
		/// Imposed displacement on a structure in global Z direction.
		///</summary>
		[zkb]
		public IfcLengthMeasure DisplacementZ
		{
			get
			{
				IfcLengthMeasure result = this.displacementZ;
				return result;
			}
			set
			{
				displacementZ = value;
			}
		}
		
		///<summary>
		/// Imposed displacement on a structure in the rotational direction about the global X axis.
		///</summary>
		[zkb]
		public IfcPlaneAngleMeasure RotationalDisplacementRX
		{
			get
			{
				IfcPlaneAngleMeasure result = this.rotationalDisplacementRX;
				return result;
			}
			set
			{
				rotationalDisplacementRX = value;
			}
		}
		
		///<summary>
		/// Imposed displacement on a structure in the rotational direction about the global Y axis.
		///</summary>
		[zkb]
		public IfcPlaneAngleMeasure RotationalDisplacementRY
		{
			get
			{
				IfcPlaneAngleMeasure result = this.rotationalDisplacementRY;
				return result;
			}
			set
			{
				rotationalDisplacementRY = value;
			}
		}
		
		///<summary>
		/// Imposed displacement on a structure in the rotational direction about the global Z axis.
		///</summary>
		[zkb]
		public IfcPlaneAngleMeasure RotationalDisplacementRZ
		{
			get
			{
				IfcPlaneAngleMeasure result = this.rotationalDisplacementRZ;
				return result;
			}
			set
			{
				rotationalDisplacementRZ = value;
			}
		}
		
	}
}
