using ZenviNor.FileFormats.Ifc.Ifc;
using ZenviNor.FileFormats.Ifc.Ifc.Attributes;
using ZenviNor.FileFormats.Ifc.Ifc.Enums;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Diagnostics.CodeAnalysis;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    #region Entities
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcChamferEdgeFeature : IfcEdgeFeature
	{
		#region Fields
		private IfcPositiveLengthMeasure width;
		private IfcPositiveLengthMeasure height;
		#endregion
		
		#region Explicit Attributes
		
		[EntityAttribute]
		public IfcPositiveLengthMeasure Width { get => this.width; set => this.width = value; }
		
		[EntityAttribute]
		public IfcPositiveLengthMeasure Height { get => this.height; set => this.height = value; }
		#endregion    // Attributes
	}
    #endregion    // Entities
}
