using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{

/// <summary>IfcOccupant - ENTITY</summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcOccupant : IfcActor
{

    /// <summary>Optional Parameter - <para>Species: ENUMERATION, Cardinality: [0:1:UNKNOWN]</para></summary>
    /// <remarks>Optional Attribute - <para>PredefinedType</para></remarks>
    [IfcData]
    public IfcOccupantTypeEnum? PredefinedType { get; set; }
}

}
