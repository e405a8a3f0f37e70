using System;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class IfcStructuralActivity2X3 : IfcProduct2X3
    {
        private IfcStructuralLoad2X3 appliedLoad;

        [EntityAttribute]
        public IfcStructuralLoad2X3 AppliedLoad
        { 
            get
            {
                return appliedLoad;
            }
            
            set
            {
                appliedLoad = value;
            }
        }

        private IfcGlobalOrLocalEnum2X3? globalOrLocal;

        [EntityAttribute]
        public IfcGlobalOrLocalEnum2X3? GlobalOrLocal
        { 
            get
            {
                return globalOrLocal;
            }
            
            set
            {
                globalOrLocal = value;
            }
        }

        private bool IsRelatedStructuralActivity(IfcRelConnectsStructuralActivity2X3 relation)
        {
            return (relation.RelatedStructuralActivity.Equals(this));
        }
    }
}
