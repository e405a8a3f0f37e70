using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities{
/// <summary><para>The IfcFailureConnectionCondition is used to define the ultimate limiting capacity of a connection (e.g. bolted connection or welded connection). Individual tension and compression limits can be provided separately in local x, y and z directions.</para>
/// </summary>
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[ComVisibleAttribute(false)]
public class IfcFailureConnectionCondition4X3 : IfcStructuralConnectionCondition4X3{
/// <summary>
/// <para>Tension force in x-direction leading to failure of the connection.</para>
/// </summary>
[EntityAttribute]
public IfcForceMeasure4X3 TensionFailureX { get; set; }
/// <summary>
/// <para>Tension force in y-direction leading to failure of the connection.</para>
/// </summary>
[EntityAttribute]
public IfcForceMeasure4X3 TensionFailureY { get; set; }
/// <summary>
/// <para>Tension force in z-direction leading to failure of the connection.</para>
/// </summary>
[EntityAttribute]
public IfcForceMeasure4X3 TensionFailureZ { get; set; }
/// <summary>
/// <para>Compression force in x-direction leading to failure of the connection.</para>
/// </summary>
[EntityAttribute]
public IfcForceMeasure4X3 CompressionFailureX { get; set; }
/// <summary>
/// <para>Compression force in y-direction leading to failure of the connection.</para>
/// </summary>
[EntityAttribute]
public IfcForceMeasure4X3 CompressionFailureY { get; set; }
/// <summary>
/// <para>Compression force in z-direction leading to failure of the connection.</para>
/// </summary>
[EntityAttribute]
public IfcForceMeasure4X3 CompressionFailureZ { get; set; }
}
}
