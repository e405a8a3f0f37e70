namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4X3;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    /// <summary>Type of a flow controlling device used in a duct network to change the volume flow rate of air, by introducing additional resistance to air flow to balance a ventilation system, or to shut the flow off.</summary>
    public  class IfcAirTerminalBoxType4X3 : IfcFlowControllerType4X3
    {
        private IfcAirTerminalBoxTypeEnum4X3? predefinedType;

        [EntityAttribute]
        public  IfcAirTerminalBoxTypeEnum4X3? PredefinedType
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
