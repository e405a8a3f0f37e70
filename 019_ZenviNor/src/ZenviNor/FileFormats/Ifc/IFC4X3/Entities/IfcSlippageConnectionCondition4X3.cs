using System.Diagnostics.CodeAnalysis;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Linq.Expressions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	#region Entity

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcSlippageConnectionCondition4X3 : IfcStructuralConnectionCondition4X3
	{
		private IfcLengthMeasure4X3 slippageX;
		private IfcLengthMeasure4X3 slippageY;
		private IfcLengthMeasure4X3 slippageZ;

		[EntityAttribute]
		public IfcLengthMeasure4X3 SlippageX
		{
			get
			{
				return this.slippageX;
			}

			set
			{
				this.slippageX = value;
			}
		}

		[EntityAttribute]
		public IfcLengthMeasure4X3 SlippageY
		{
			get
			{
				return this.slippageY;
			}

			set
			{
				this.slippageY = value;
			}
		}

		[EntityAttribute]
		public IfcLengthMeasure4X3 SlippageZ
		{
			get
			{
				return this.slippageZ;
			}

			set
			{
				this.slippageZ = value;
			}
		}
}
	#endregion

}
