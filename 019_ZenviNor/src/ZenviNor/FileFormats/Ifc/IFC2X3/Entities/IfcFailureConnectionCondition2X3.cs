using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	///<para>IfcFailureConnectionCondition represents condition of failure that takes place once a relative translational or rotational displacement parameter exceeds an allowable limit in tension, compression, or both for a planar connection.</para>
	///</summary>
	///<remarks>
	///<para></para><para>1. Except for, where specified that the value is intrinsic (intrinsic to material, code, or other objective reference), all properties of entity IfcFailureConnectionCondition are assumed to be corresponding to reference material and code, as provided, through the use of rules and procedures for structural connection design.</para><para>2. Designers establish allowable values for translational displacements that will not cause structural failure in tension or compression in the X, Y, or Z direction.  Design procedures are not contemplated to address Failure where translational forces are in excess of that nominally anticipated by rules of practice.</para>
	///</remarks>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcFailureConnectionCondition2X3 : IfcStructuralConnectionCondition2X3
	{
		private IfcForceMeasure2X3 tensionFailureX;
		private IfcForceMeasure2X3 tensionFailureY;
		private IfcForceMeasure2X3 tensionFailureZ;
		private IfcForceMeasure2X3 compressionFailureX;
		private IfcForceMeasure2X3 compressionFailureY;
		private IfcForceMeasure2X3 compressionFailureZ;
		///<summary>
		///<para>TensionFailureX (of type IfcForceMeasure), when exists, indicates component failure in the global X direction corresponding to tension (positive X) force that is not accompanied by Moment failure.</para>
		///</summary>
		[EntityAttribute]
		public IfcForceMeasure2X3 TensionFailureX
		{
			get
			{
				return this.tensionFailureX;
			}
			set
			{
				this.tensionFailureX = value;
			}
		}
		///<summary>
		///<para>TensionFailureY (of type IfcForceMeasure), when exists, indicates component failure in the global Y direction corresponding to tension (positive Y) force that is not accompanied by Moment failure.</para>
		///</summary>
		[EntityAttribute]
		public IfcForceMeasure2X3 TensionFailureY
		{
			get
			{
				return this.tensionFailureY;
			}
			set
			{
				this.tensionFailureY = value;
			}
		}
		///<summary>
		///<para>TensionFailureZ (of type IfcForceMeasure), when exists, indicates component failure in the global Z direction corresponding to tension (positive Z) force that is not accompanied by Moment failure.</para>
		///</summary>
		[EntityAttribute]
		public IfcForceMeasure2X3 TensionFailureZ
		{
			get
			{
				return this.tensionFailureZ;
			}
			set
			{
				this.tensionFailureZ = value;
			}
		}
		///<summary>
		///<para>CompressionFailureX (of type IfcForceMeasure), when exists, indicates component failure in the global X direction corresponding to compression (negative X) force that is not accompanied by Moment failure.</para>
		///</summary>
		[EntityAttribute]
		public IfcForceMeasure2X3 CompressionFailureX
		{
			get
			{
				return this.compressionFailureX;
			}
			set
			{
				this.compressionFailureX = value;
			}
		}
		///<summary>
		///<para>CompressionFailureY (of type IfcForceMeasure), when exists, indicates component failure in the global Y direction corresponding to compression (negative Y) force that is not accompanied by Moment failure.</para>
		///</summary>
		[EntityAttribute]
		public IfcForceMeasure2X3 CompressionFailureY
		{
			get
			{
				return this.compressionFailureY;
			}
			set
			{
				this.compressionFailureY = value;
			}
		}
		///<summary>
		///<para>CompressionFailureZ (of type IfcForceMeasure), when exists, indicates component failure in the global Z direction corresponding to compression (negative Z) force that is not accompanied by Moment failure.</para>
		///</summary>
		[EntityAttribute]
		public IfcForceMeasure2X3 CompressionFailureZ
		{
			get
			{
				return this.compressionFailureZ;
			}
			set
			{
				this.compressionFailureZ = value;
			}
		}
	}
}
