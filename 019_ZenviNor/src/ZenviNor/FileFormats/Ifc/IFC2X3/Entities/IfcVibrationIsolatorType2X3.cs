using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcVibrationIsolatorType2X3 : IfcDiscreteAccessoryType2X3
    {
        #region Fields

        private IfcVibrationIsolatorTypeEnum2X3? fzll;
        [EntityAttribute]
        public IfcVibrationIsolatorTypeEnum2X3? PredefinedType { get => fzll; set => fzll = value; }

        #endregion
    }
}
