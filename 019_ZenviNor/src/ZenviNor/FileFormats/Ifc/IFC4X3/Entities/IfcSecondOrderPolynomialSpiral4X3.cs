using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSecondOrderPolynomialSpiral4X3 : IfcSpiral4X3
    {
		private IfcLengthMeasure4X3 quadraticTerm;

		private IfcLengthMeasure4X3 linearTerm;

		private IfcLengthMeasure4X3 constantTerm;

		[EntityAttribute]
		public IfcLengthMeasure4X3 QuadraticTerm
		{
			get
			{
				return quadraticTerm;
			}
			set
			{
				quadraticTerm = value;
			}
		}

		[EntityAttribute]
		public IfcLengthMeasure4X3 LinearTerm
		{
			get
			{
				return linearTerm;
			}
			set
			{
				linearTerm = value;
			}
		}

		[EntityAttribute]
		public IfcLengthMeasure4X3 ConstantTerm
		{
			get
			{
				return constantTerm;
			}
			set
			{
				constantTerm = value;
			}
		}
	}
}
