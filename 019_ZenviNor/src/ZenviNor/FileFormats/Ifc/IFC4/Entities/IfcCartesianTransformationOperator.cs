namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Enums;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	
	public abstract class IfcCartesianTransformationOperator : IfcGeometricRepresentationItem, ITransformationOperator
	{
		private IfcDirection _axis1; 
		/// <summary>&lt;para&gt;All Axis attributes shall be of equal dimensionality. They are required if the transformation produces rotations.&lt;/para&gt;&lt;para&gt;If Axis1 is not provided when an IfcCartesianTransformationOperator2D (or subtype) is used, then the default value of ((1.,0.)) is used upon evaluation.&lt;/para&gt;</summary>
		[EntityMember]
		public IfcDirection Axis1 { get { return _axis1; } set { _axis1 = value; } }

		IDirection ITransformationOperator.GetAxis1() => this.Axis1;

		private IfcDirection _axis2; 
		/// <summary>&lt;para&gt;Axis1 must be orthogonal to Axis2.&lt;/para&gt;&lt;para&gt;If Axis2 is not provided when an IfcCartesianTransformationOperator2D (or subtype) is used, then Axis1 shall also not be given and the default values (1.,0.) for Axis1 and Axis2 are used upon evaluation.&lt;/para&gt;</summary>
		[EntityMember]
		public IfcDirection Axis2 { get { return _axis2; } set { _axis2 = value; } }

		IDirection ITransformationOperator.GetAxis2() => this.Axis2;

		private IfcCartesianPoint _localOrigin; 
		/// <summary>&lt;para&gt;The origin of the new coordinate system specified relative to the global / world coordinate system.&lt;/para&gt;</summary>
		[EntityMember]
		public IfcCartesianPoint LocalOrigin { get { return _localOrigin; } set { _localOrigin = value; } }

		IPoint ITransformationOperator.GetLocalOrigin() => this.LocalOrigin;

		private IfcReal _scale; 
		/// <summary>&lt;para&gt;The scaling to be applied to all coordinate axes. 1.0 shall not be asserted. If this attribute is not given (or $), no scaling shall be applied. If provided, the value of scale applies to all Cartesian axes.&lt;/para&gt;</summary>
		[EntityMember]
		public IfcReal Scale { get { return _scale; } set { _scale = value; } }

		double ITransformationOperator.Scale 
		{ 
			get
			{
				if(Scale != null)
					return this.Scale.Value;
				else
					return 1.0;
			}
		}
	}
}
