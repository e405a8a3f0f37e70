namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4X3;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    /// <summary>Type of a diffuser fitting (supply or extract) used in HVAC systems. Directs airflow to or from specified location.</summary>
    public  class IfcAirTerminalType4X3 : IfcFlowTerminalType4X3
    {
        private IfcAirTerminalTypeEnum4X3? predefinedType;

        [EntityAttribute]
        public  IfcAirTerminalTypeEnum4X3? PredefinedType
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
