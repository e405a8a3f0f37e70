using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
	using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
	
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcGeometricRepresentationSubContext : IfcGeometricRepresentationContext
	{
		private IfcGeometricRepresentationContext parentContext;
		private IfcPositiveRatioMeasure targetScale;
		private IfcGeometricProjectionEnum? targetView;
		private IfcLabel userDefinedTargetView;
		
		[LateBoundPropertyAttribute()]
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
		
		[LateBoundPropertyAttribute()]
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
		
		[LateBoundPropertyAttribute()]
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
		
		[LateBoundPropertyAttribute()]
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
	} 
}
