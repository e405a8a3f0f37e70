using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>PipeSegmentType</summary>
    [ComVisibleAttribute(false)]
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPipeSegmentType4X3 : IfcFlowSegmentType4X3
    {
        private IfcPipeSegmentTypeEnum4X3? _predefinedType;

        /// <summary>PredefinedType attribute.</summary>

        [EntityAttribute]
        public IfcPipeSegmentTypeEnum4X3? PredefinedType
        {
            get { return _predefinedType; }
            set { _predefinedType = value; }
        }
    }
}
