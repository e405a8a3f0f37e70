using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities{
/// <summary><para>A face based surface model is described by a set of connected face sets of dimensionality 2.</para>
/// </summary>
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[ComVisibleAttribute(false)]
public class IfcFaceBasedSurfaceModel4X3 : IfcGeometricRepresentationItem4X3, ElementSource, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity{
IfcCollection<IIfcRelatedObject> ElementSource.__ncc5b113c91ec949e11eec7d7(){ return 
            FbsmFaces . Select<IIfcRelatedObject>(aop=>(IIfcRelatedObject)aop); } 
/// <summary>
/// <para>The set of connected face sets comprising the face based surface model.</para>
/// </summary>
[EntityAttribute]
[TypeReference(TargetType = typeof(IfcConnectedFaceSet4X3))]
public IfcCollection<IfcConnectedFaceSet4X3> FbsmFaces { get; set; }
}
}
