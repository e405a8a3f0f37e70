namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.SchemaMetadata;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System;
using System.Linq.Expressions;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStructuralSurfaceMember : IfcStructuralMember
	{
		private System.Nullable<IfcStructuralSurfaceMemberTypeEnum> predefinedType;

		private IfcPositiveLengthMeasure thickness;

		[zkb()]
		public System.Nullable<IfcStructuralSurfaceMemberTypeEnum> PredefinedType
		{
			get
			{
				return predefinedType;
			}
			set
			{
				predefinedType = value;
			}
		}

		[zkb()]
		public IfcPositiveLengthMeasure Thickness
		{
			get
			{
				return thickness;
			}
			set
			{
				thickness = value;
			}
		}
	}
}
