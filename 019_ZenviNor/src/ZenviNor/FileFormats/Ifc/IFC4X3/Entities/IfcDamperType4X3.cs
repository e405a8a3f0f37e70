using System.Diagnostics.CodeAnalysis;
using ZenviNor.FileFormats.Ifc.IfcToolBox;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// 
    /// The IfcDamperType defines a particular type that may be assigned to IfcDamper.
    /// 
    /// HISTORY:  New entity in IFC2x.
    ///
    /// Inherited Types: 
    /// 			IfcFlowControllerType.
    ///             
    /// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public  class IfcDamperType4X3 : IfcFlowControllerType4X3
	{
		private IfcDamperTypeEnum4X3? _mPredefinedType;
		[EntityAttribute]
		public IfcDamperTypeEnum4X3? PredefinedType { get { return _mPredefinedType; } set { _mPredefinedType = value; } }
	}
}
