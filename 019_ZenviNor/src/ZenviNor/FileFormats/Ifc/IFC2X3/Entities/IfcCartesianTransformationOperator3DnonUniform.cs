using ZenviNor.FileFormats.Ifc.Ifc;
using ZenviNor.FileFormats.Ifc.Ifc.Attributes;
using ZenviNor.FileFormats.Ifc.Ifc.Enums;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Diagnostics.CodeAnalysis;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    #region Entities
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcCartesianTransformationOperator3DnonUniform : IfcCartesianTransformationOperator3D
	{
		#region Fields
		private double scale2;
		private double scale3;
		#endregion
		
		#region Explicit Attributes
		
		[EntityAttribute]
		public double Scale2 { get => this.scale2; set => this.scale2 = value; }
		
		[EntityAttribute]
		public double Scale3 { get => this.scale3; set => this.scale3 = value; }
		#endregion    // Attributes
	}
    #endregion    // Entities
}
