namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcRelConnectsWithRealizingElements4 : IfcRelConnectsElements4
    {
        private IfcCollection<IfcElement4> mRealizingElements;

        private IfcLabel4 mConnectionType;

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcElement4))]
        public IfcCollection<IfcElement4> RealizingElements
        {
            get
            {
                return this.mRealizingElements;
            }
 
            set
            {
                this.mRealizingElements = value;
            }
        }

        [EntityAttribute]
        public IfcLabel4 ConnectionType
        {
            get
            {
                return this.mConnectionType;
            }
 
            set
            {
                this.mConnectionType = value;
            }
        }
    }
}
