using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]

[ComVisibleAttribute(false)]

public abstract class IfcPort4 : IfcProduct4 {
#region Inverse Properties

private bool IsRelatingPortOfElement(IfcRelConnectsPortToElement4 t) {
	if(t.RelatingPort != null) return t.RelatingPort.Equals(this);
	return false;
}
private bool IsRelatedPort(IfcRelConnectsPorts4 t) {
	if(t.RelatedPort != null) return t.RelatedPort.Equals(this);
	return false;
}
private bool IsRelatingPort(IfcRelConnectsPorts4 t) {
	if(t.RelatingPort != null) return t.RelatingPort.Equals(this);
	return false;
}
#endregion
}
}
