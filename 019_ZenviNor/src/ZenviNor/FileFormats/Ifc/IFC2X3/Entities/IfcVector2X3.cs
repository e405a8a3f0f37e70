using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcVector2X3 : IfcGeometricRepresentationItem2X3
    {
        #region Fields

        private IfcDirection2X3 fzlf;
        [EntityAttribute]
        public IfcDirection2X3 Orientation { get => fzlf; set => fzlf = value; }

        private IfcLengthMeasure2X3 fzlg;
        [EntityAttribute]
        public IfcLengthMeasure2X3 Magnitude { get => fzlg; set => fzlg = value; }

        #endregion
    }
}
