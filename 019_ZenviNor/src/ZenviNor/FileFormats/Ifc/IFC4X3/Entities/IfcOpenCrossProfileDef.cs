using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{

/// <summary>IfcOpenCrossProfileDef - ENTITY</summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcOpenCrossProfileDef : IfcProfileDef
{

    /// <summary>Explicit Parameter - <para>Species: SIMPLE, Cardinality: [1:1:UNKNOWN]</para></summary>
    /// <remarks>Explicit Attribute - <para>HorizontalWidths</para></remarks>
    [IfcData]
    public IfcBoolean HorizontalWidths { get; set; }

    /// <summary>Explicit Parameter - <para>Species: SIMPLE, Cardinality: [1:UNKNOWN:LIST [2:2]]</para></summary>
    /// <remarks>Explicit Attribute - <para>Widths</para></remarks>
    [IfcData]
    [IfcCollectionItem(ItemType = typeof(IfcNonNegativeLengthMeasure))]
    public IfcCollection<IfcNonNegativeLengthMeasure> Widths { get; set; }

    /// <summary>Explicit Parameter - <para>Species: SIMPLE, Cardinality: [1:UNKNOWN:LIST [2:2]]</para></summary>
    /// <remarks>Explicit Attribute - <para>Slopes</para></remarks>
    [IfcData]
    [IfcCollectionItem(ItemType = typeof(IfcPlaneAngleMeasure))]
    public IfcCollection<IfcPlaneAngleMeasure> Slopes { get; set; }

    /// <summary>Explicit Parameter - <para>Species: SIMPLE, Cardinality: [1:UNKNOWN:LIST [2:2]]</para></summary>
    /// <remarks>Explicit Attribute - <para>Tags</para></remarks>
    [IfcData]
    [IfcCollectionItem(ItemType = typeof(IfcLabel))]
    public IfcCollection<IfcLabel> Tags { get; set; }

    /// <summary>Explicit Parameter - <para>Species: ENTITY, Cardinality: [1:1:UNKNOWN]</para></summary>
    /// <remarks>Explicit Attribute - <para>OffsetPoint</para></remarks>
    [IfcData]
    public IfcCartesianPoint OffsetPoint { get; set; }
}

}
