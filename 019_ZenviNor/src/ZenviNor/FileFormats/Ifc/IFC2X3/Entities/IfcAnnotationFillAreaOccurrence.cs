using System.CodeDom.Compiler;
using System;
using ZenviNor.FileFormats.Ifc.IFC2X3.Collections;
using Types = ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcAnnotationFillAreaOccurrence : IfcAnnotationOccurrence
{
	private IfcPoint fillStyleTarget;

	private Nullable<Types.IfcGlobalOrLocalEnum> globalOrLocal;

	[zkb]
	public IfcPoint FillStyleTarget
	{
		get
		{
			return fillStyleTarget;
		}
		set
		{
			fillStyleTarget = value;
		}
	}

	[zkb]
	public Nullable<Types.IfcGlobalOrLocalEnum> GlobalOrLocal
	{
		get
		{
			return globalOrLocal;
		}
		set
		{
			globalOrLocal = value;
		}
	}
}
