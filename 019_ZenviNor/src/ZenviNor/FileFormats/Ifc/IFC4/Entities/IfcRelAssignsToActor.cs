namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRelAssignsToActor : IfcRelAssigns
    {
        private IfcActor relatingActor;
        private IfcActorRole actingRole;
        
        [IfcAttribute]
        public IfcActor RelatingActor
        {
            get
            {
                return this.relatingActor;
            }
            set
            {
                this.relatingActor = value;
            }
        }
        
        [IfcAttribute]
        public IfcActorRole ActingRole
        {
            get
            {
                return this.actingRole;
            }
            set
            {
                this.actingRole = value;
            }
        }
    }
}
