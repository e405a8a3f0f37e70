using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    public class IfcRelConnectsWithRealizingElements4X3 : IfcRelConnectsElements4X3
    {
        private IfcCollection<IfcElement4X3> realizingElements;
        private IfcLabel4X3 connectionType;

        [TypeReference(TargetType = typeof(IfcElement4X3))]
        [EntityAttribute]
        public IfcCollection<IfcElement4X3> RealizingElements
        {
            get
            {
                return this.realizingElements;
            }
            set
            {
                this.realizingElements = value;
            }
        }

        [EntityAttribute]
        public IfcLabel4X3 ConnectionType
        {
            get
            {
                return this.connectionType;
            }
            set
            {
                this.connectionType = value;
            }
        }
    }
}
