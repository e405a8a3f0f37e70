using ZenviNor.FileFormats.Ifc.IfcExceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcColumnType2X3 : IfcBuildingElementType2X3
    {
        //privates
        private IfcColumnTypeEnum2X3? predefinedType; //COLUMNTYPEENUM

        //public properties

        //4.11.4.13  Entity IfcColumnType

        [EntityAttribute]
        public IfcColumnTypeEnum2X3? PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }	//COLUMNTYPEENUM
    }
}
