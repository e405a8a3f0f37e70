using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcRoot4 : IfcEntityBase, IIfcRelatable, IIfcEntity, IDrawingEntity
    {

        private IfcGloballyUniqueId4 globalId;		
        private IfcOwnerHistory4 ownerHistory;		
        private IfcLabel4 name;		
        private IfcText4 description;		


        [EntityAttribute]
        public IfcGloballyUniqueId4 GlobalId
        {
            get { return this.globalId; }
            set { this.globalId = value; }
        }		
        [EntityAttribute]
        public IfcOwnerHistory4 OwnerHistory
        {
            get { return this.ownerHistory; }
            set { this.ownerHistory = value; }
        }		
        [EntityAttribute]
        public IfcLabel4 Name
        {
            get { return this.name; }
            set { this.name = value; }
        }		
        [EntityAttribute]
        public IfcText4 Description
        {
            get { return this.description; }
            set { this.description = value; }
        }		
    }
}
