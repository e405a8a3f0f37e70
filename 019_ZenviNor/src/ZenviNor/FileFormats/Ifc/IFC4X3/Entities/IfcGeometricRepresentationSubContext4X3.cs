using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcGeometricRepresentationSubContext4X3 : IfcGeometricRepresentationContext4X3
	{
		private IfcGeometricRepresentationContext4X3 parentContext;

		private IfcPositiveRatioMeasure4X3 targetScale;

		private IfcGeometricProjectionEnum4X3? targetView;

		private IfcLabel4X3 userDefinedTargetView;

		[EntityAttribute]
		public IfcGeometricRepresentationContext4X3 ParentContext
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

		[EntityAttribute]
		public IfcPositiveRatioMeasure4X3 TargetScale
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

		[EntityAttribute]
		public IfcGeometricProjectionEnum4X3? TargetView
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

		[EntityAttribute]
		public IfcLabel4X3 UserDefinedTargetView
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
