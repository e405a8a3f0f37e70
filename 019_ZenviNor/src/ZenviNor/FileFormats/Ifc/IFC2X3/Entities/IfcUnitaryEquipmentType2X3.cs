using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcUnitaryEquipmentType2X3 : IfcEnergyConversionDeviceType2X3
    {
        #region Fields

        private IfcUnitaryEquipmentTypeEnum2X3? fzld;
        [EntityAttribute]
        public IfcUnitaryEquipmentTypeEnum2X3? PredefinedType { get => fzld; set => fzld = value; }

        #endregion
    }
}
