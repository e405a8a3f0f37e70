using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcCoordinateOperation4X3 : IfcEntityBase
    {
        #region Implementation of IfcCoordinateOperation
        IfcCoordinateReferenceSystemSelect4X3 sourceCrs;
		[EntityAttribute]
        public IfcCoordinateReferenceSystemSelect4X3 SourceCRS
        {
			get => sourceCrs;
			set => sourceCrs = value;
		}
		IfcCoordinateReferenceSystem4X3 targetCrs;
		[EntityAttribute]
        public IfcCoordinateReferenceSystem4X3 TargetCRS
        {
			get => targetCrs;
			set => targetCrs = value;
		}
        #endregion
    }
}
