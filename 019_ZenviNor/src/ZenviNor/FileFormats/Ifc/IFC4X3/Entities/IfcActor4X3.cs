namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcActor4X3 : IfcObject4X3
    {
        private IfcActorSelect4X3 theActor;

        [EntityAttribute]
        public IfcActorSelect4X3 TheActor
        {
            get
            {
                return this.theActor;
            }

            set
            {
                this.theActor = value;
            }
        }

        private bool IsRelatingActor(IfcRelAssignsToActor4X3 relation)
        {
            if ((object)relation.RelatingActor != null)
            {
                return (relation.RelatingActor).Equals(this);
            }

            return false;
        }
    }
}
