using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using ZenviNor;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities{
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
    public abstract class IfcPort2X3 : IfcProduct2X3
    {
        private bool IsRelatingPortOfElement(IfcRelConnectsPortToElement2X3 relation) { return relation.RelatingPort.Equals(this); }
        private bool IsRelatedPort(IfcRelConnectsPorts2X3 relation) { if (relation.RelatedPort == null) return false;  return relation.RelatedPort.Equals(this); }
        private bool IsRelatingPort(IfcRelConnectsPorts2X3 relation) { if (relation.RelatingPort == null) return false;  return relation.RelatingPort.Equals(this); }
    }
}
