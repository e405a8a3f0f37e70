using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcDoor4X3 : IfcBuiltElement4X3
    {
        #region Attributes

        private IfcPositiveLengthMeasure4X3 overallHeight;
        [EntityAttribute]
        public IfcPositiveLengthMeasure4X3 OverallHeight { get { return this.overallHeight; } set { this.overallHeight = value; } }
        private IfcPositiveLengthMeasure4X3 overallWidth;
        [EntityAttribute]
        public IfcPositiveLengthMeasure4X3 OverallWidth { get { return this.overallWidth; } set { this.overallWidth = value; } }
        private IfcDoorTypeEnum4X3? predefinedType;
        [EntityAttribute]
        public IfcDoorTypeEnum4X3? PredefinedType { get { return this.predefinedType; } set { this.predefinedType = value; } }
        private IfcDoorTypeOperationEnum4X3? operationType;
        [EntityAttribute]
        public IfcDoorTypeOperationEnum4X3? OperationType { get { return this.operationType; } set { this.operationType = value; } }
        private IfcLabel4X3 userDefinedOperationType;
        [EntityAttribute]
        public IfcLabel4X3 UserDefinedOperationType { get { return this.userDefinedOperationType; } set { this.userDefinedOperationType = value; } }

        #endregion
    }
}
