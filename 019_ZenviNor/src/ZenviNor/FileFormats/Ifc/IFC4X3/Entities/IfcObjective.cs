using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
/// <summary>IfcObjective - ENTITY</summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcObjective : IfcConstraint
{

    /// <summary>Optional Parameter - <para>Species: ENTITY, Cardinality: [0:1:LIST [1:UNKNOWN]]</para></summary>
    [IfcData]
    [IfcCollectionItem(ItemType = typeof(IfcConstraint))]
    public IfcCollection<IfcConstraint> BenchmarkValues { get; set; }

    /// <summary>Optional Parameter - <para>Species: ENUMERATION, Cardinality: [0:1:UNKNOWN]</para></summary>
    /// <remarks>Optional Attribute - <para>LogicalAggregator</para></remarks>
    [IfcData]
    public IfcLogicalOperatorEnum? LogicalAggregator { get; set; }

    /// <summary>Optional Parameter - <para>Species: ENUMERATION, Cardinality: [0:1:UNKNOWN]</para></summary>
    /// <remarks>Optional Attribute - <para>ObjectiveQualifier</para></remarks>
    [IfcData]
    public IfcObjectiveEnum? ObjectiveQualifier { get; set; }

    /// <summary>Optional Parameter - <para>Species: SIMPLE, Cardinality: [0:1:UNKNOWN]</para></summary>
    /// <remarks>Optional Attribute - <para>UserDefinedQualifier</para></remarks>
    [IfcData]
    public IfcLabel UserDefinedQualifier { get; set; }
}

}
