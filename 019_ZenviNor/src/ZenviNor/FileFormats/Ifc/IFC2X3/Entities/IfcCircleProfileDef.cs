using ZenviNor.FileFormats.Ifc.Ifc;
using ZenviNor.FileFormats.Ifc.Ifc.Attributes;
using ZenviNor.FileFormats.Ifc.Ifc.Enums;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Diagnostics.CodeAnalysis;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    #region Entities
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcCircleProfileDef : IfcParameterizedProfileDef, ICircleProfileDef, IParameterizedProfileDef, IProfileDef, IIfcEntity, IDrawingEntity
	{
		#region Fields
		private IfcPositiveLengthMeasure radius;
		#endregion
		
		#region Explicit Attributes
		
		[EntityAttribute]
		public IfcPositiveLengthMeasure Radius { get => this.radius; set => this.radius = value; }
		#endregion    // Attributes

		#region Redeclared

		double ICircleProfileDef.GetRadius()
		{
			return this.Radius.Value.Value;
		}
		#endregion   // Redeclared 
	}
    #endregion    // Entities
}
