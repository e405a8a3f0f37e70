using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcMobileTelecommunicationsAppliance4X3 : IfcFlowTerminal4X3
    {
        private IfcMobileTelecommunicationsApplianceTypeEnum4X3? predefinedType;

        [EntityAttribute]
        public IfcMobileTelecommunicationsApplianceTypeEnum4X3? PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }
    }
}
