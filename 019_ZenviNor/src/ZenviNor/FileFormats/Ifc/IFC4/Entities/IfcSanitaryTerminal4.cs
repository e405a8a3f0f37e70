using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcSanitaryTerminal4 : IfcFlowTerminal4
    {

        private IfcSanitaryTerminalTypeEnum4? predefinedType;


        [EntityAttribute]
        public IfcSanitaryTerminalTypeEnum4? PredefinedType
        {
            get { return this.predefinedType; }
            set { this.predefinedType = value; }
        }

    }
}
