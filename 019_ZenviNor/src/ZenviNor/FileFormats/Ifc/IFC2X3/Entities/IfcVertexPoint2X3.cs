using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcVertexPoint2X3 : IfcVertex2X3
    {
        #region Fields

        private IfcPoint2X3 fzlk;
        [EntityAttribute]
        public IfcPoint2X3 VertexGeometry { get => fzlk; set => fzlk = value; }

        #endregion
    }
}
