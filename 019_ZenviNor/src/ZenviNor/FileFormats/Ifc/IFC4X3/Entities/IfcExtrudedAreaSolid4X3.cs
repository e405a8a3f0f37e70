using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities{
/// <summary><para>An IfcExtrudedAreaSolid is a solid defined by sweeping a cross section provided by a profile definition along the extruded direction for a positive depth.</para>
/// </summary>
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[ComVisibleAttribute(false)]
public class IfcExtrudedAreaSolid4X3 : IfcSweptAreaSolid4X3, IDimension, IOwnedLink, IGeometricItem2, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity{
IIfcDoubleList IDimension.GetOrigin(){ return 
            ExtrudedDirection; }
            double IDimension.GetMeasure(){ return 
            Depth . Value . Value; }
/// <summary>
/// <para>Sweep direction, unit vector.</para>
/// </summary>
[EntityAttribute]
public IfcDirection4X3 ExtrudedDirection { get; set; }
/// <summary>
/// <para>The distance the surface is to be swept along the extruded direction.</para>
/// </summary>
[EntityAttribute]
public IfcPositiveLengthMeasure4X3 Depth { get; set; }
}
}
