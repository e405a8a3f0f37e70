using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcConnectedFaceSet4 : IfcTopologicalRepresentationItem4, IIfcRelatedObject, ITopologicalItem, IIfcRepresentable, IIfcEntity, IDrawingEntity
    {
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcFace4))]
        public IfcCollection<IfcFace4> CfsFaces{get; set;} 

        IfcCollection<IBlockEntity> IIfcRelatedObject.GetRelatedItems()
        {
            return this.CfsFaces.Select<IBlockEntity>(a => a);
        }
    }
}
