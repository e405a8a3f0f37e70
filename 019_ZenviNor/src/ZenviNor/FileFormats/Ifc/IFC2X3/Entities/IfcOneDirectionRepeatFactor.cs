namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.CodeDom.Compiler;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;


    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcOneDirectionRepeatFactor : IfcGeometricRepresentationItem
    {
        #region Fields
        private IfcVector repeatFactor;
        #endregion

        #region Properties
        [StepField]
        public IfcVector RepeatFactor
        {
            get { return this.repeatFactor;  }
            set { this.repeatFactor = value;  }
        }
        #endregion
    }
}
