namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.CodeDom.Compiler;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;


    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcOrderAction : IfcTask
    {
        #region Fields
        private IfcIdentifier actionID;
        #endregion

        #region Properties
        [StepField]
        public IfcIdentifier ActionID
        {
            get { return this.actionID;  }
            set { this.actionID = value;  }
        }
        #endregion
    }
}
