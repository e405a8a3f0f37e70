namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcActuatorType4X3 : IfcDistributionControlElementType4X3
    {
        private IfcActuatorTypeEnum4X3? predefinedType;

        [EntityAttribute]
        public IfcActuatorTypeEnum4X3? PredefinedType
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
