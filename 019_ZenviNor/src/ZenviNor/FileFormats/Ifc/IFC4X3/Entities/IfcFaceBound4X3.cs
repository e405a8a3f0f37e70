using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities{
/// <summary><para>A face bound is a loop which is intended to be used for bounding a face.</para>
/// </summary>
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[ComVisibleAttribute(false)]
public class IfcFaceBound4X3 : IfcTopologicalRepresentationItem4X3, IGeometryEntity, ITopologicalItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity{
GeometryData3 IGeometryEntity.GetGeometry(){ return Bound; }
/// <summary>
/// <para>The loop which will be used as a face boundary.</para>
/// </summary>
[EntityAttribute]
public IfcLoop4X3 Bound { get; set; }
/// <summary>
/// <para>This indicated whether (TRUE) or not (FALSE) the loop has the same sense when used to bound the face as when first defined.</para>
/// </summary>
[EntityAttribute]
public IfcBoolean4X3 Orientation { get; set; }
}
}
