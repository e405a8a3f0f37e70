using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
	[ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDuctSilencerType2X3 : IfcFlowTreatmentDeviceType2X3 {
        #region Private Fields
        private IfcDuctSilencerTypeEnum2X3? predefinedType; //:OPTIONAL IfcDuctSilencerTypeEnum        

#endregion

#region Public Properties
        [EntityAttribute]
        public IfcDuctSilencerTypeEnum2X3? PredefinedType {
            get { return predefinedType; } 
            set { predefinedType = value; }
        }

#endregion

#region Constructors
        public IfcDuctSilencerType2X3() {}

        #endregion
    }
}
