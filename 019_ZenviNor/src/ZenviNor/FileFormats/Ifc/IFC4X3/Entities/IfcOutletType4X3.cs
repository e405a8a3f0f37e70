using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    ///  An IfcOutletType is a terminator element on which services end, or are loosed (discharged) from a flow segment or
    ///  terminal element into a space or onto the exterior.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcOutletType4X3 : IfcFlowTerminalType4X3
    {
        private IfcOutletTypeEnum4X3? predefinedType;
        [EntityAttribute]
        public IfcOutletTypeEnum4X3? PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }
    }
}
