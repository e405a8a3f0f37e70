using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcJunctionBoxType2X3 : IfcFlowFittingType2X3
    {
        IfcJunctionBoxTypeEnum2X3? _predefinedType;

        [EntityAttribute()]
        public IfcJunctionBoxTypeEnum2X3? PredefinedType
        {
            get { return this._predefinedType; }
            set { this._predefinedType = value; }
        }
    }
}
