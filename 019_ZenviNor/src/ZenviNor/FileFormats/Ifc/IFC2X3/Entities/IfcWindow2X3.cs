using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcWindow2X3 : IfcBuildingElement2X3
    {
        #region Fields

        private IfcPositiveLengthMeasure2X3 fzlx;
        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 OverallHeight { get => fzlx; set => fzlx = value; }

        private IfcPositiveLengthMeasure2X3 fzly;
        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 OverallWidth { get => fzly; set => fzly = value; }

        #endregion
    }
}
