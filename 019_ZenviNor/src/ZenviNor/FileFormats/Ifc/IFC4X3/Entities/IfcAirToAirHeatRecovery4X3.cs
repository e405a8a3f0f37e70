namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4X3;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    /// <summary>A device for the recovery of heat from a cooled airstream for transfer to warm fresh air to be supplied into an air-conditioned space.</summary>
    public  class IfcAirToAirHeatRecovery4X3 : IfcEnergyConversionDevice4X3
    {
        private IfcAirToAirHeatRecoveryTypeEnum4X3? predefinedType;

        [EntityAttribute]
        public  IfcAirToAirHeatRecoveryTypeEnum4X3? PredefinedType
        {
            get
            {
                return predefinedType;
            }
            set
            {
                predefinedType = value;
            }
        }
    }
}
