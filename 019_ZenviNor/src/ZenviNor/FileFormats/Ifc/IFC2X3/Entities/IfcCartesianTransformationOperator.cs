using ZenviNor.FileFormats.Ifc.Ifc;
using ZenviNor.FileFormats.Ifc.Ifc.Attributes;
using ZenviNor.FileFormats.Ifc.Ifc.Enums;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Diagnostics.CodeAnalysis;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    #region Entities
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcCartesianTransformationOperator : IfcGeometricRepresentationItem, ICartesianTransformationOperator, IGeometricRepresentationItem, IRepresentationItem, IIfcEntity, IDrawingEntity
	{
		#region Fields
		private IfcDirection axis1;
		private IfcDirection axis2;
		private IfcCartesianPoint localOrigin;
		private double scale;
		#endregion
		
		#region Explicit Attributes
		
		[EntityAttribute]
		public IfcDirection Axis1 { get => this.axis1; set => this.axis1 = value; }
		
		[EntityAttribute]
		public IfcDirection Axis2 { get => this.axis2; set => this.axis2 = value; }
		
		[EntityAttribute]
		public IfcCartesianPoint LocalOrigin { get => this.localOrigin; set => this.localOrigin = value; }
		
		[EntityAttribute]
		public double Scale { get => this.scale; set => this.scale = value; }
		#endregion    // Attributes

		#region Redeclared

		IDirection ICartesianTransformationOperator.GetAxis1()
		{
			return this.Axis1;
		}

		IDirection ICartesianTransformationOperator.GetAxis2()
		{
			return this.Axis2;
		}

		ICartesianPoint ICartesianTransformationOperator.GetLocalOrigin()
		{
			return this.LocalOrigin;
		}
		#endregion   // Redeclared 
	}
    #endregion    // Entities
}
