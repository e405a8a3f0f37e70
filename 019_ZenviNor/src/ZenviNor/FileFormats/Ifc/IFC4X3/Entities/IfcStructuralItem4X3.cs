using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
    public abstract class IfcStructuralItem4X3 : IfcProduct4X3
    {
        private bool IfcStructuralActivityAssignmentSelectValue_Equals(IfcRelConnectsStructuralActivity4X3 item)
        {
            if (item.RelatingElement == null) return false;
            return (item.RelatingElement.Equals((object)this)); 
        }
    }
}
