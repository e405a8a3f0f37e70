namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Enums;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	
	public class IfcCartesianTransformationOperator2DnonUniform : IfcCartesianTransformationOperator2D
	{
		private IfcReal _scale2; 
		/// <summary>&lt;para&gt;The scaling attribute, if provided, is applied to Axis1. The scaling attribute Scale2 shall be given to specify the second axis scaling factor.&lt;/para&gt;</summary>
		[EntityMember]
		public IfcReal Scale2 { get { return _scale2; } set { _scale2 = value; } }
	}
}
