using ZenviNor.FileFormats.Ifc.IFC2X3.DataTypes;
using ZenviNor.FileFormats.Ifc.IFC2X3.DataTypes.Select;
using ZenviNor.FileFormats.Ifc.IFC2X3.Lists;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcBoilerType2X3 : IfcEnergyConversionDeviceType2X3
    {
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcBoilerTypeEnum2X3> predefinedType;
        [EntityAttribute]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcBoilerTypeEnum2X3> PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                this.predefinedType = value;
            }
        }
    }
}
