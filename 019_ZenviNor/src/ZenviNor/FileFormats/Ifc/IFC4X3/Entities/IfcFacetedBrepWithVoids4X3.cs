using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities{
/// <summary><para>IfcFacetedBrepWithVoids is a specialization of a faceted B-rep which contains one or more voids in its interior. The voids are represented as closed shells.</para>
/// </summary>
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[ComVisibleAttribute(false)]
public class IfcFacetedBrepWithVoids4X3 : IfcFacetedBrep4X3, IIfcCollectionOwner2, IGeometryEntity2, IGeometricItem2, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity{
IfcCollection<ClosedShellItem> IIfcCollectionOwner2.__n7080458d536add1ecd873237(){ return 
            Voids . Select<ClosedShellItem>(aop=>(ClosedShellItem)aop); }
/// <summary>
/// <para>Set of closed shells defining voids within the solid.</para>
/// </summary>
[EntityAttribute]
[TypeReference(TargetType = typeof(IfcClosedShell4X3))]
public IfcCollection<IfcClosedShell4X3> Voids { get; set; }
}
}
