using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcUnitAssignment2X3 : IfcEntityBase
    {
        #region Fields

        private IfcCollection<IfcUnit2X3> fzlc;
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcUnit2X3))]
        public IfcCollection<IfcUnit2X3> Units { get => fzlc; set => fzlc = value; }

        #endregion
    }
}
