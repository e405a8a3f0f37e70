using ZenviNor.FileFormats.Ifc.Ifc;
using ZenviNor.FileFormats.Ifc.Ifc.Attributes;
using ZenviNor.FileFormats.Ifc.Ifc.Enums;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Diagnostics.CodeAnalysis;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    #region Entities
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcCenterLineProfileDef : IfcArbitraryOpenProfileDef
	{
		#region Fields
		private IfcPositiveLengthMeasure thickness;
		#endregion
		
		#region Explicit Attributes
		
		[EntityAttribute]
		public IfcPositiveLengthMeasure Thickness { get => this.thickness; set => this.thickness = value; }
		#endregion    // Attributes
	}
    #endregion    // Entities
}
