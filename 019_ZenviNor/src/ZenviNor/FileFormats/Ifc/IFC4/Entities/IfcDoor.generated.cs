namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDoor : IfcBuildingElement
    {
        private IfcPositiveLengthMeasure overallHeight;
        private IfcPositiveLengthMeasure overallWidth;
        private IfcDoorTypeEnum? predefinedType;
        private IfcDoorTypeOperationEnum? operationType;
        private IfcLabel userDefinedOperationType;
        
        [IfcProperty]
        public IfcPositiveLengthMeasure OverallHeight
        {
            get { return overallHeight; }
            set { overallHeight = value; }
        }
        
        [IfcProperty]
        public IfcPositiveLengthMeasure OverallWidth
        {
            get { return overallWidth; }
            set { overallWidth = value; }
        }
        
        [IfcProperty]
        public IfcDoorTypeEnum? PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }
        
        [IfcProperty]
        public IfcDoorTypeOperationEnum? OperationType
        {
            get { return operationType; }
            set { operationType = value; }
        }
        
        [IfcProperty]
        public IfcLabel UserDefinedOperationType
        {
            get { return userDefinedOperationType; }
            set { userDefinedOperationType = value; }
        }
    }
}
