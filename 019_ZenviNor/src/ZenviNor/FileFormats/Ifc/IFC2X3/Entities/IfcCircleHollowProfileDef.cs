using ZenviNor.FileFormats.Ifc.Ifc;
using ZenviNor.FileFormats.Ifc.Ifc.Attributes;
using ZenviNor.FileFormats.Ifc.Ifc.Enums;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Diagnostics.CodeAnalysis;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    #region Entities
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcCircleHollowProfileDef : IfcCircleProfileDef
	{
		#region Fields
		private IfcPositiveLengthMeasure wallThickness;
		#endregion
		
		#region Explicit Attributes
		
		[EntityAttribute]
		public IfcPositiveLengthMeasure WallThickness { get => this.wallThickness; set => this.wallThickness = value; }
		#endregion    // Attributes
	}
    #endregion    // Entities
}
