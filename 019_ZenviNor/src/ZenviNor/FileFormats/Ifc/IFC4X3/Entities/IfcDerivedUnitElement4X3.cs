using System.Diagnostics.CodeAnalysis;
using ZenviNor.FileFormats.Ifc.IfcToolBox;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// 
    /// IfcDerivedUnitElement defines a component within an IfcDerivedUnit structure. The component is defined by the unit itself and by the exponent to which the unit is raised.
    /// 
    /// IFC Continuation:
    /// Deprecated entity IfcDerivedUnitElement from version 3.0.
    /// 
    /// HISTORY: New entity in IFC Release 2x.
    /// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public  class IfcDerivedUnitElement4X3 : IfcEntityBase
	{
		private IfcNamedUnit4X3 _mUnit;
		[EntityAttribute]
		public IfcNamedUnit4X3 Unit { get { return _mUnit; } set { _mUnit = value; } }
		private long _mExponent;
		[EntityAttribute]
		public long Exponent { get { return _mExponent; } set { _mExponent = value; } }
	}
}
