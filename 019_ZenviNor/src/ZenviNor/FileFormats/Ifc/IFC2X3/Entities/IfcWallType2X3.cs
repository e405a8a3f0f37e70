using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcWallType2X3 : IfcBuildingElementType2X3
    {
        #region Fields

        private IfcWallTypeEnum2X3? fzlo;
        [EntityAttribute]
        public IfcWallTypeEnum2X3? PredefinedType { get => fzlo; set => fzlo = value; }

        #endregion
    }
}
