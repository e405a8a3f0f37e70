using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcWasteTerminalType2X3 : IfcFlowTerminalType2X3
    {
        #region Fields

        private IfcWasteTerminalTypeEnum2X3? fzlp;
        [EntityAttribute]
        public IfcWasteTerminalTypeEnum2X3? PredefinedType { get => fzlp; set => fzlp = value; }

        #endregion
    }
}
