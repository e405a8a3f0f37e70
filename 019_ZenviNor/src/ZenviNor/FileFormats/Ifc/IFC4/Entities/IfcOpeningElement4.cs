using System;
using System.CodeDom.Compiler;
using System.Runtime;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[ComVisible(false)]
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcOpeningElement4 : IfcFeatureElementSubtraction4
{
    private IfcOpeningElementTypeEnum4? predefinedType;

    [EntityAttribute]
    public IfcOpeningElementTypeEnum4? PredefinedType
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

    private bool IsFilledBy(IfcRelFillsElement4 relation)
    {
        return relation.RelatingOpeningElement != null && relation.RelatingOpeningElement.Equals(this);
    }
}
