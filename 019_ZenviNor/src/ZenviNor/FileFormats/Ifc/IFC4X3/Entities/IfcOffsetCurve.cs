using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{

// TYPE IfcOffsetCurve = ENTITY ABSTRACT SUPERTYPE OF(ONEOF(IfcOffsetCurve2D,IfcOffsetCurve3D,IfcOffsetCurveByDistances)) SUBTYPE OF (IfcCurve);
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public abstract class IfcOffsetCurve : IfcCurve
{

    /// <summary>Explicit Parameter - <para>Species: ENTITY, Cardinality: [1:1:UNKNOWN]</para></summary>
    /// <remarks>Explicit Attribute - <para>BasisCurve</para></remarks>
    [IfcData]
    public IfcCurve BasisCurve { get; set; }
}

}
