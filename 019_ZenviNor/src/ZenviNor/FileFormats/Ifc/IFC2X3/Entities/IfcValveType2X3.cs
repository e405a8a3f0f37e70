using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcValveType2X3 : IfcFlowControllerType2X3
    {
        #region Fields

        private IfcValveTypeEnum2X3? fzle;
        [EntityAttribute]
        public IfcValveTypeEnum2X3? PredefinedType { get => fzle; set => fzle = value; }

        #endregion
    }
}
