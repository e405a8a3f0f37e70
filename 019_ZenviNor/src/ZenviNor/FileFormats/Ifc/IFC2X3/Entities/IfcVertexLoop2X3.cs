using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcVertexLoop2X3 : IfcLoop2X3
    {
        #region Fields

        private IfcVertex2X3 fzlj;
        [EntityAttribute]
        public IfcVertex2X3 LoopVertex { get => fzlj; set => fzlj = value; }

        #endregion
    }
}
