using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Grammars.Extended;
using ZenviNor.System.Text;
using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Transform;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	///<summary>
	/// Definition from IFC2X3: This load defines the imposed displacements on a structure which can also be referred to as support displacements.
	///</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStructuralLoadSingleDisplacementDistortion : IfcStructuralLoadSingleDisplacement
	{
		private IfcCurvatureMeasure distortion;
		
		///<summary>
		/// Imposed distortion on a structure. Note that the imposed displacements are defined in global co-ordinates.
		///</summary>
		[zkb]
		public IfcCurvatureMeasure Distortion
		{
			get
			{
				IfcCurvatureMeasure result = this.distortion;
				return result;
			}
			set
			{
				distortion = value;
			}
		}
		
	}
}
