using ZenviNor.FileFormats.Ifc.Ifc;
using ZenviNor.FileFormats.Ifc.Ifc.Attributes;
using ZenviNor.FileFormats.Ifc.Ifc.Enums;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Diagnostics.CodeAnalysis;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    #region Entities
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcColourRgb : IfcColourSpecification, IColourRgb, IColourSpecification, IColour, IIfcEntity, IDrawingEntity
	{
		#region Fields
		private IfcNormalisedRatioMeasure red;
		private IfcNormalisedRatioMeasure green;
		private IfcNormalisedRatioMeasure blue;
		#endregion
		
		#region Explicit Attributes
		
		[EntityAttribute]
		public IfcNormalisedRatioMeasure Red { get => this.red; set => this.red = value; }
		
		[EntityAttribute]
		public IfcNormalisedRatioMeasure Green { get => this.green; set => this.green = value; }
		
		[EntityAttribute]
		public IfcNormalisedRatioMeasure Blue { get => this.blue; set => this.blue = value; }
		#endregion    // Attributes

		#region Redeclared

		double IColourRgb.GetRed()
		{
			return this.Red.Value.Value;
		}

		double IColourRgb.GetGreen()
		{
			return this.Green.Value.Value;
		}

		double IColourRgb.GetBlue()
		{
			return this.Blue.Value.Value;
		}
		#endregion   // Redeclared 
	}
    #endregion    // Entities
}
