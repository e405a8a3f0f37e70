using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{

/// <summary>IfcOffsetCurve3D - ENTITY</summary>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcOffsetCurve3D : IfcOffsetCurve, IIfcOffsetCurve3D
{
    IIfcCurve IIfcOffsetCurve3D.GetBasisCurve() {
        return this.BasisCurve;
        
    }
    double IIfcOffsetCurve3D.GetDistance() {
        return this.Distance.Value;
        
    }
    IIfcDirection IIfcOffsetCurve3D.GetRefDirection() {
        return this.RefDirection;
        
    }

    /// <summary>Explicit Parameter - <para>Species: SIMPLE, Cardinality: [1:1:UNKNOWN]</para></summary>
    /// <remarks>Explicit Attribute - <para>Distance</para></remarks>
    [IfcData]
    public IfcLengthMeasure Distance { get; set; }

    /// <summary>Explicit Parameter - <para>Species: SIMPLE, Cardinality: [1:1:UNKNOWN]</para></summary>
    /// <remarks>Explicit Attribute - <para>SelfIntersect</para></remarks>
    [IfcData]
    public IfcLogical SelfIntersect { get; set; }

    /// <summary>Explicit Parameter - <para>Species: ENTITY, Cardinality: [1:1:UNKNOWN]</para></summary>
    /// <remarks>Explicit Attribute - <para>RefDirection</para></remarks>
    [IfcData]
    public IfcDirection RefDirection { get; set; }
}

}
