using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>PipeFitting</summary>
    [ComVisibleAttribute(false)]
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPipeFitting4X3 : IfcFlowFitting4X3
    {
        private IfcPipeFittingTypeEnum4X3? _predefinedType;

        /// <summary>PredefinedType attribute.</summary>

        [EntityAttribute]
        public IfcPipeFittingTypeEnum4X3? PredefinedType
        {
            get { return _predefinedType; }
            set { _predefinedType = value; }
        }
    }
}
