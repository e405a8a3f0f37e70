using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcFailureConnectionCondition4 : IfcStructuralConnectionCondition4
	{
		private IfcForceMeasure4 tensionFailureX;

		private IfcForceMeasure4 tensionFailureY;

		private IfcForceMeasure4 tensionFailureZ;

		private IfcForceMeasure4 compressionFailureX;

		private IfcForceMeasure4 compressionFailureY;

		private IfcForceMeasure4 compressionFailureZ;

		[EntityAttribute]
		public IfcForceMeasure4 TensionFailureX
		{
			get
			{
				return tensionFailureX;
			}
			set
			{
				tensionFailureX = value;
			}
		}

		[EntityAttribute]
		public IfcForceMeasure4 TensionFailureY
		{
			get
			{
				return tensionFailureY;
			}
			set
			{
				tensionFailureY = value;
			}
		}

		[EntityAttribute]
		public IfcForceMeasure4 TensionFailureZ
		{
			get
			{
				return tensionFailureZ;
			}
			set
			{
				tensionFailureZ = value;
			}
		}

		[EntityAttribute]
		public IfcForceMeasure4 CompressionFailureX
		{
			get
			{
				return compressionFailureX;
			}
			set
			{
				compressionFailureX = value;
			}
		}

		[EntityAttribute]
		public IfcForceMeasure4 CompressionFailureY
		{
			get
			{
				return compressionFailureY;
			}
			set
			{
				compressionFailureY = value;
			}
		}

		[EntityAttribute]
		public IfcForceMeasure4 CompressionFailureZ
		{
			get
			{
				return compressionFailureZ;
			}
			set
			{
				compressionFailureZ = value;
			}
		}
	}
}
