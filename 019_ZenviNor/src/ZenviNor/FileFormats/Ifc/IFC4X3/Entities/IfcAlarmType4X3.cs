namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System;
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4X3;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    /// <summary>Type of an actuator that changes from the normal state to an active state in response to the detection of an abnormal condition. </summary>
    /// <remarks>An alarm may convey warning about an existing hazard. </remarks>
    public  class IfcAlarmType4X3 : IfcDistributionControlElementType4X3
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
