using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Linq.Expressions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	#region Entity

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcSineSpiral4X3 : IfcSpiral4X3
	{
		private IfcLengthMeasure4X3 sineTerm;
		private IfcLengthMeasure4X3 linearTerm;
		private IfcLengthMeasure4X3 constantTerm;

		[EntityAttribute]
		public IfcLengthMeasure4X3 SineTerm
		{
			get
			{
				return this.sineTerm;
			}

			set
			{
				this.sineTerm = value;
			}
		}

		[EntityAttribute]
		public IfcLengthMeasure4X3 LinearTerm
		{
			get
			{
				return this.linearTerm;
			}

			set
			{
				this.linearTerm = value;
			}
		}

		[EntityAttribute]
		public IfcLengthMeasure4X3 ConstantTerm
		{
			get
			{
				return this.constantTerm;
			}

			set
			{
				this.constantTerm = value;
			}
		}
}
	#endregion

}
