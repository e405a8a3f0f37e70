namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.SchemaMetadata;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System;
using System.Linq.Expressions;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStructuralResultGroup : IfcGroup
	{
		private System.Nullable<IfcAnalysisTheoryTypeEnum> theoryType;

		private IfcStructuralLoadGroup resultForLoadGroup;

		private IfcBoolean isLinear;

		[zkb()]
		public System.Nullable<IfcAnalysisTheoryTypeEnum> TheoryType
		{
			get
			{
				return theoryType;
			}
			set
			{
				theoryType = value;
			}
		}

		[zkb()]
		public IfcStructuralLoadGroup ResultForLoadGroup
		{
			get
			{
				return resultForLoadGroup;
			}
			set
			{
				resultForLoadGroup = value;
			}
		}

		[zkb()]
		public IfcBoolean IsLinear
		{
			get
			{
				return isLinear;
			}
			set
			{
				isLinear = value;
			}
		}

		private bool IsResultOf(IfcStructuralAnalysisModel model)
		{
			if (model.HasResults == null)
			{
				return false;
			}
			return model.HasResults.Contains(this);
		}
	}
}
