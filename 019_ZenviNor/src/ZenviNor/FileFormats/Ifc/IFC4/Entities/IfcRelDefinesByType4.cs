namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelDefinesByType4 : IfcRelDefines4
    {
        private IfcCollection<IfcObject4> mRelatedObjects;

        private IfcTypeObject4 mRelatingType;

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcObject4))]
        public IfcCollection<IfcObject4> RelatedObjects
        {
            get
            {
                return this.mRelatedObjects;
            }
 
            set
            {
                this.mRelatedObjects = value;
            }
        }

        [EntityAttribute]
        public IfcTypeObject4 RelatingType
        {
            get
            {
                return this.mRelatingType;
            }
 
            set
            {
                this.mRelatingType = value;
            }
        }
    }
}
