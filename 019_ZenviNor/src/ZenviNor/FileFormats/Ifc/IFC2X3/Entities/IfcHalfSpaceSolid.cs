using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	//HIERARCHY
	//IfcHalfSpaceSolid

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcHalfSpaceSolid : IfcGeometricRepresentationItem, IfcBooleanOperand
	{
#region Private Methods

#endregion
#region Private Fields
		private IfcSurface baseSurface;//0
		private bool agreementFlag;//1
#endregion

#region Public Properties
		[Order( 0 )]
		public IfcSurface BaseSurface
		{
			get
			{
				return baseSurface;
			}
			set
			{
				baseSurface = value;
			}
		}

		[Order( 1 )]
		public bool AgreementFlag
		{
			get
			{
				return agreementFlag;
			}
			set
			{
				agreementFlag = value;
			}
		}

#endregion

	}
}
