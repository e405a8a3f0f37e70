using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{

/// <summary>IfcOpeningElement - ENTITY</summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcOpeningElement : IfcFeatureElementSubtraction
{

    /// <summary>Optional Parameter - <para>Species: ENUMERATION, Cardinality: [0:1:UNKNOWN]</para></summary>
    /// <remarks>Optional Attribute - <para>PredefinedType</para></remarks>
    [IfcData]
    public IfcOpeningElementTypeEnum? PredefinedType { get; set; }

    private bool IsFilledBy(IfcRelFillsElement relation)
    {
        if ((relation.RelatingOpeningElement != null)) {
            return relation.RelatingOpeningElement.Equals(this);
        }
        else {
            return false;
        }
    }
}

}
