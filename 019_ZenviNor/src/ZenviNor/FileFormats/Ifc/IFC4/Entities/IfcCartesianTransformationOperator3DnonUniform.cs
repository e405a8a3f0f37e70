namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Enums;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	
	public class IfcCartesianTransformationOperator3DnonUniform : IfcCartesianTransformationOperator3D
	{
		private IfcReal _scale2; 
		/// <summary>&lt;para&gt;The scaling attributes, if provided, are applied to the Axis1 and Axis2, respectively. The scaling attribute Scale2 and Scale3 shall be given to specify the second and third axis scaling factors.&lt;/para&gt;</summary>
		[EntityMember]
		public IfcReal Scale2 { get { return _scale2; } set { _scale2 = value; } }
		
		private IfcReal _scale3; 
		/// <summary>&lt;para&gt;The scaling attributes, if provided, are applied to the Axis1, Axis2 and Axis3, respectively. The scaling attribute Scale2 and Scale3 shall be given to specify the second and third axis scaling factors.&lt;/para&gt;</summary>
		[EntityMember]
		public IfcReal Scale3 { get { return _scale3; } set { _scale3 = value; } }
	}
}
