using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcVirtualGridIntersection2X3 : IfcEntityBase
    {
        #region Fields

        private IfcCollection<IfcGridAxis2X3> fzlm;
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcGridAxis2X3))]
        public IfcCollection<IfcGridAxis2X3> IntersectingAxes { get => fzlm; set => fzlm = value; }

        private IfcCollection<IfcLengthMeasure2X3> fzln;
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcLengthMeasure2X3))]
        public IfcCollection<IfcLengthMeasure2X3> OffsetDistances { get => fzln; set => fzln = value; }

        #endregion
    }
}
