namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4X3;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    /// <summary>Changes from the normal state to an active state in response to the detection of an abnormal condition. An alarm may convey warning about an existing hazard.</summary>
    public  class IfcAlarm4X3 : IfcDistributionControlElement4X3
    {
        private IfcAlarmTypeEnum4X3? predefinedType;

        [EntityAttribute]
        public  IfcAlarmTypeEnum4X3? PredefinedType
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
