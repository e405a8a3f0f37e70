using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class IfcStructuralAction2X3 : IfcStructuralActivity2X3
    {
        private bool destabilizingLoad;

        [EntityAttribute]
        public bool DestabilizingLoad
        { 
            get
            {
                return destabilizingLoad;
            }
            
            set
            {
                destabilizingLoad = value;
            }
        }

        private IfcStructuralReaction2X3 causedBy;

        [EntityAttribute]
        public IfcStructuralReaction2X3 CausedBy
        { 
            get
            {
                return causedBy;
            }
            
            set
            {
                causedBy = value;
            }
        }
    }
}
