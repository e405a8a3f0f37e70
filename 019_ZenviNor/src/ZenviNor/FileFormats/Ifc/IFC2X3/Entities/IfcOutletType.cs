namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.CodeDom.Compiler;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;


    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcOutletType : IfcFlowTerminalType
    {
        #region Fields
        private IfcOutletTypeEnum? predefinedType;
        #endregion

        #region Properties
        [StepField]
        public IfcOutletTypeEnum? PredefinedType
        {
            get { return this.predefinedType;  }
            set { this.predefinedType = value;  }
        }
        #endregion
    }
}
