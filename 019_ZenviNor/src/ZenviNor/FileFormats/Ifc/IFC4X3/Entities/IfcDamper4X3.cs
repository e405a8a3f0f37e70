using System.Diagnostics.CodeAnalysis;
using ZenviNor.FileFormats.Ifc.IfcToolBox;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// 
    /// An IfcDamper is a device used to control the flow by the variable constriction of a flow passage. 
    /// 
    /// EXAMPLE Fire damper, air valve.
    /// 
    /// NOTE  Damper is a flow controlling device to be applied for various applications.        
    /// 
    /// HISTORY  New entity in IFC2x.
    ///
    /// Inherited Types: 
    /// 			IfcFlowController.
    ///             
    /// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public  class IfcDamper4X3 : IfcFlowController4X3
	{
		private IfcDamperTypeEnum4X3? _mPredefinedType;
		[EntityAttribute]
		public IfcDamperTypeEnum4X3? PredefinedType { get { return _mPredefinedType; } set { _mPredefinedType = value; } }
	}
}
