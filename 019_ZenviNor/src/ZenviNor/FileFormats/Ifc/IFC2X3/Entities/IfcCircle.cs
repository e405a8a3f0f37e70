using ZenviNor.FileFormats.Ifc.Ifc;
using ZenviNor.FileFormats.Ifc.Ifc.Attributes;
using ZenviNor.FileFormats.Ifc.Ifc.Enums;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Diagnostics.CodeAnalysis;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    #region Entities
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcCircle : IfcConic, ICircle, IConic, ICurve, IGeometricRepresentationItem, IRepresentationItem, IIfcEntity, IDrawingEntity
	{
		#region Fields
		private IfcPositiveLengthMeasure radius;
		#endregion
		
		#region Explicit Attributes
		
		[EntityAttribute]
		public IfcPositiveLengthMeasure Radius { get => this.radius; set => this.radius = value; }
		#endregion    // Attributes

		#region Redeclared

		double ICircle.GetRadius()
		{
			return this.Radius.Value.Value;
		}
		#endregion   // Redeclared 
	}
    #endregion    // Entities
}
