namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Enums;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	
	public class IfcCartesianTransformationOperator3D : IfcCartesianTransformationOperator, ITransformationOperator3D
	{
		private IfcDirection _axis3; 
		/// <summary>&lt;para&gt;If Axis3 is not provided when an IfcCartesianTransformationOperator3D (or subtype) is used, then the default value of (0.,0.,1.) is used upon evaluation.&lt;/para&gt;</summary>
		[EntityMember]
		public IfcDirection Axis3 { get { return _axis3; } set { _axis3 = value; } }

		IDirection ITransformationOperator3D.GetAxis3() => this.Axis3;
	}
}
