using System.Diagnostics.CodeAnalysis;
using ZenviNor.FileFormats.Ifc.IfcToolBox;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// 
    /// IfcDerivedUnit enables the definition of units that are derived from and related to more basic units.
    /// 
    /// EXAMPLE  velocity - with dimension MetresPerSecond and maybe with its own shape aspect; acceleration - with dimension MetresPerSecondSquared.
    /// 
    /// Use of the type enumeration encodes the semantic meaning of the derived unit and acts as a mechanism to restrict the dimensional balance of the derived unit to those physical quantities the type enumeration permits.  
    /// 
    /// HISTORY New entity in IFC Release 3.0
    /// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public  class IfcDerivedUnit4X3 : IfcEntityBase
	{
		private IfcCollection<IfcDerivedUnitElement4X3> _mElements;
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcDerivedUnitElement4X3))]
		public IfcCollection<IfcDerivedUnitElement4X3> Elements { get { return _mElements; } set { _mElements = value; } }
		private IfcDerivedUnitEnum4X3? _mUnitType;
		[EntityAttribute]
		public IfcDerivedUnitEnum4X3? UnitType { get { return _mUnitType; } set { _mUnitType = value; } }
		private IfcLabel4X3 _mUserDefinedType;
		[EntityAttribute]
		public IfcLabel4X3 UserDefinedType { get { return _mUserDefinedType; } set { _mUserDefinedType = value; } }
		private IfcLabel4X3 _mName;
		[EntityAttribute]
		public IfcLabel4X3 Name { get { return _mName; } set { _mName = value; } }
	}
}
