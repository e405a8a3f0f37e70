using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{

/// <summary>IfcOffsetCurve2D - ENTITY</summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcOffsetCurve2D : IfcOffsetCurve
{

    /// <summary>Explicit Parameter - <para>Species: SIMPLE, Cardinality: [1:1:UNKNOWN]</para></summary>
    /// <remarks>Explicit Attribute - <para>Distance</para></remarks>
    [IfcData]
    public IfcLengthMeasure Distance { get; set; }

    /// <summary>Explicit Parameter - <para>Species: SIMPLE, Cardinality: [1:1:UNKNOWN]</para></summary>
    /// <remarks>Explicit Attribute - <para>SelfIntersect</para></remarks>
    [IfcData]
    public IfcLogical SelfIntersect { get; set; }
}

}
