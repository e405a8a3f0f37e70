using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{

/// <summary>IfcOffsetCurveByDistances - ENTITY</summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcOffsetCurveByDistances : IfcOffsetCurve
{

    /// <summary>Explicit Parameter - <para>Species: ENTITY, Cardinality: [1:UNKNOWN:LIST [1:UNKNOWN]]</para></summary>
    /// <remarks>Explicit Attribute - <para>OffsetValues</para></remarks>
    [IfcData]
    [IfcCollectionItem(ItemType = typeof(IfcPointByDistanceExpression))]
    public IfcCollection<IfcPointByDistanceExpression> OffsetValues { get; set; }

    /// <summary>Optional Parameter - <para>Species: SIMPLE, Cardinality: [0:1:UNKNOWN]</para></summary>
    /// <remarks>Optional Attribute - <para>Tag</para></remarks>
    [IfcData]
    public IfcLabel Tag { get; set; }
}

}
