using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities{
/// <summary><para>An IfcFace is a topological entity of dimensionality 2 corresponding to the intuitive notion of a piece of surface bounded by loops. Each face bound corresponds to a boundary of the face, which can either be the outer boundary or an inner boundary (e.g. a hole).</para>
/// </summary>
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[ComVisibleAttribute(false)]
public class IfcFace4X3 : IfcTopologicalRepresentationItem4X3, IBlockEntity, ITopologicalItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity{
IfcCollection<IGeometryEntity> IBlockEntity.GetAttributes(){ return 
            Bounds . Select<IGeometryEntity>(aop=>(IGeometryEntity)aop); }
/// <summary>
/// <para>Boundaries of the face.</para>
/// </summary>
[EntityAttribute]
[TypeReference(TargetType = typeof(IfcFaceBound4X3))]
public IfcCollection<IfcFaceBound4X3> Bounds { get; set; }

private Boolean IsMappedTo(IfcTextureMap4X3 B_) {
            IfcTextureMap4X3 temp = B_;  if((object)(temp . MappedTo) != null){  return (
            temp . MappedTo) . Equals(this);}  return false;}}
}
