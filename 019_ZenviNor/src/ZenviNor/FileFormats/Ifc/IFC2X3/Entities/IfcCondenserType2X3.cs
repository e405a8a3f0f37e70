using ZenviNor.FileFormats.Ifc.IfcExceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcCondenserType2X3 : IfcEnergyConversionDeviceType2X3
    {
        //privates
        private IfcCondenserTypeEnum2X3? predefinedType; //CONDENSERTYPE

        //public properties

        //7.3.4.3  Entity IfcCondenserType

        [EntityAttribute]
        public IfcCondenserTypeEnum2X3? PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }	//CONDENSERTYPE
    }
}
