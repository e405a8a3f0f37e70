using ZenviNor.FileFormats.Ifc.IfcExceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcCompressorType2X3 : IfcFlowMovingDeviceType2X3
    {
        //privates
        private IfcCompressorTypeEnum2X3? predefinedType; //COMPRESSORTYPE

        //public properties

        //6.4.4.2  Entity IfcCompressorType

        [EntityAttribute]
        public IfcCompressorTypeEnum2X3? PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }	//COMPRESSORTYPE
    }
}
