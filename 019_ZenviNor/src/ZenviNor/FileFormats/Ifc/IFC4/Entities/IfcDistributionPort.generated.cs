namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDistributionPort : IfcPort
    {
        private IfcFlowDirectionEnum? flowDirection;
        private IfcDistributionPortTypeEnum? predefinedType;
        private IfcDistributionSystemEnum? systemType;
        
        [IfcProperty]
        public IfcFlowDirectionEnum? FlowDirection
        {
            get { return flowDirection; }
            set { flowDirection = value; }
        }
        
        [IfcProperty]
        public IfcDistributionPortTypeEnum? PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }
        
        [IfcProperty]
        public IfcDistributionSystemEnum? SystemType
        {
            get { return systemType; }
            set { systemType = value; }
        }
    }
}
