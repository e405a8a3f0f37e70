namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.SchemaMetadata;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System;
using System.Linq.Expressions;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStructuralSurfaceAction : IfcStructuralAction
	{
		private System.Nullable<IfcProjectedOrTrueLengthEnum> projectedOrTrue;

		private System.Nullable<IfcStructuralSurfaceActivityTypeEnum> predefinedType;

		[zkb()]
		public System.Nullable<IfcProjectedOrTrueLengthEnum> ProjectedOrTrue
		{
			get
			{
				return projectedOrTrue;
			}
			set
			{
				projectedOrTrue = value;
			}
		}

		[zkb()]
		public System.Nullable<IfcStructuralSurfaceActivityTypeEnum> PredefinedType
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
	}
}
