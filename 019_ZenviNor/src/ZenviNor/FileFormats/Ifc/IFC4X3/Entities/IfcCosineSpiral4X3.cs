using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Step;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCosineSpiral4X3 : IfcSpiral4X3
    {
        #region Implementation of IfcCosineSpiral
        IfcLengthMeasure4X3 cosineTerm;

		[EntityAttribute]
        public IfcLengthMeasure4X3 CosineTerm
        {
			get => cosineTerm;
			set => cosineTerm = value;
		}
		IfcLengthMeasure4X3 constantTerm;

		[EntityAttribute]
        public IfcLengthMeasure4X3 ConstantTerm
        {
			get => constantTerm;
			set => constantTerm = value;
		}
        #endregion
    }
}
