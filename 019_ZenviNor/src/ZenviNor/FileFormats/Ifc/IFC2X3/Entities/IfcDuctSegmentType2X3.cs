using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
	[ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDuctSegmentType2X3 : IfcFlowSegmentType2X3 {
        #region Private Fields
        private IfcDuctSegmentTypeEnum2X3? predefinedType; //:OPTIONAL IfcDuctSegmentTypeEnum        

#endregion

#region Public Properties
        [EntityAttribute]
        public IfcDuctSegmentTypeEnum2X3? PredefinedType {
            get { return predefinedType; } 
            set { predefinedType = value; }
        }

#endregion

#region Constructors
        public IfcDuctSegmentType2X3() {}

        #endregion
    }
}
