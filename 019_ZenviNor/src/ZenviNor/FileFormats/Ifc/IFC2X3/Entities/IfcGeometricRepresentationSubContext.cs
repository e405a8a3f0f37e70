using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	//HIERARCHY
	//IfcGeometricRepresentationSubContext

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcGeometricRepresentationSubContext : IfcGeometricRepresentationContext
	{
#region Private Methods

#endregion
#region Private Fields
		private IfcGeometricRepresentationContext parentContext;//0
		private IfcPositiveRatioMeasure targetScale;//1
		private IfcGeometricProjectionEnum? targetView;//2
		private IfcLabel userDefinedTargetView;//3
#endregion

#region Public Properties
		[Order( 0 )]
		public IfcGeometricRepresentationContext ParentContext
		{
			get
			{
				return parentContext;
			}
			set
			{
				parentContext = value;
			}
		}

		[Order( 1 )]
		public IfcPositiveRatioMeasure TargetScale
		{
			get
			{
				return targetScale;
			}
			set
			{
				targetScale = value;
			}
		}

		[Order( 2 )]
		public IfcGeometricProjectionEnum? TargetView
		{
			get
			{
				return targetView;
			}
			set
			{
				targetView = value;
			}
		}

		[Order( 3 )]
		public IfcLabel UserDefinedTargetView
		{
			get
			{
				return userDefinedTargetView;
			}
			set
			{
				userDefinedTargetView = value;
			}
		}

#endregion

	}
}
