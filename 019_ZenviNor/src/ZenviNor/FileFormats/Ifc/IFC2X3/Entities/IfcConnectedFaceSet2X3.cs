using System.Linq;
using ZenviNor.FileFormats.Ifc.IfcExceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcConnectedFaceSet2X3 : IfcTopologicalRepresentationItem2X3,
        IIfcRelatedObject, ITopologicalItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        //privates
        private IfcCollection<IfcFace2X3> cfsFaces;

        //public properties

        //7.11.3.2  Entity IfcConnectedFaceSet

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcFace2X3))]
        public IfcCollection<IfcFace2X3> CfsFaces
        {
            get { return cfsFaces; }
            set { cfsFaces = value; }
        }	//LIST OF IfcFace2X3

        //derived

        IfcCollection<IBlockEntity> IIfcRelatedObject.GetRelatedItems()
        {
            return this.CfsFaces.Select(item => (IBlockEntity)item);
        }
    }
}
