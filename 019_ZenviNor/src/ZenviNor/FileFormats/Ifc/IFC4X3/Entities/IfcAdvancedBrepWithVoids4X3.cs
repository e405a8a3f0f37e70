namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcAdvancedBrepWithVoids4X3 : IfcAdvancedBrep4X3
    {
        private IfcCollection<IfcClosedShell4X3> voids;

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcClosedShell4X3))]
        public IfcCollection<IfcClosedShell4X3> Voids
        {
            get
            {
                return this.voids;
            }

            set
            {
                this.voids = value;
            }
        }
    }
}
