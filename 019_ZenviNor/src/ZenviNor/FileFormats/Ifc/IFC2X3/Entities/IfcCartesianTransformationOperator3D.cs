using ZenviNor.FileFormats.Ifc.Ifc;
using ZenviNor.FileFormats.Ifc.Ifc.Attributes;
using ZenviNor.FileFormats.Ifc.Ifc.Enums;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Diagnostics.CodeAnalysis;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    #region Entities
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcCartesianTransformationOperator3D : IfcCartesianTransformationOperator, ICartesianTransformationOperator3D, ICartesianTransformationOperator, IGeometricRepresentationItem, IRepresentationItem, IIfcEntity, IDrawingEntity
	{
		#region Fields
		private IfcDirection axis3;
		#endregion
		
		#region Explicit Attributes
		
		[EntityAttribute]
		public IfcDirection Axis3 { get => this.axis3; set => this.axis3 = value; }
		#endregion    // Attributes

		#region Redeclared

		IDirection ICartesianTransformationOperator3D.GetAxis3()
		{
			return this.Axis3;
		}
		#endregion   // Redeclared 
	}
    #endregion    // Entities
}
