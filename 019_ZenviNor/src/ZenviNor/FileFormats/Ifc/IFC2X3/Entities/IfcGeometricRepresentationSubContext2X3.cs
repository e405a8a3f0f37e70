using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcGeometricRepresentationSubContext2X3 : IfcGeometricRepresentationContext2X3
{
	private IfcGeometricRepresentationContext2X3 parentContext;

	private IfcPositiveRatioMeasure2X3 targetScale;

	private IfcGeometricProjectionEnum2X3? targetView;

	private IfcLabel2X3 userDefinedTargetView;

	[EntityAttribute]
	public IfcGeometricRepresentationContext2X3 ParentContext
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
	public IfcPositiveRatioMeasure2X3 TargetScale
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
	public IfcGeometricProjectionEnum2X3? TargetView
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
	public IfcLabel2X3 UserDefinedTargetView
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
