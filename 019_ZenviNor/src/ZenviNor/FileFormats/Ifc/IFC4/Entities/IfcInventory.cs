using ZenviNor.FileFormats.Ifc.IfcUtils;
using ZenviNor.FileFormats.Ifc._Helpers;
using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Enums;
using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4.Resources;
using ZenviNor.FileFormats.Ifc.IFC4.Select;
using ZenviNor.FileFormats.Ifc.IFC4.SpfReader;
using ZenviNor.FileFormats.Ifc.IFC4.SpfWriter;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Model;


namespace ZenviNor.FileFormats.Ifc.IFC4.Entities {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public  class IfcInventory : IfcGroup
	{
		private IfcInventoryTypeEnum? _predefinedType;
		private IfcActorSelect _jurisdiction;
		private IfcCollection<IfcPerson> _responsiblePersons;
		private IfcDate _lastUpdateDate;
		private IfcCostValue _currentValue;
		private IfcCostValue _originalValue;
		[ZenviNor.FileFormats.Ifc.IfcUtils.Optional]
		public  IfcInventoryTypeEnum? PredefinedType { get { return this._predefinedType;} set { this._predefinedType = value; } } 
		[ZenviNor.FileFormats.Ifc.IfcUtils.Optional]
		public  IfcActorSelect Jurisdiction { get { return this._jurisdiction;} set { this._jurisdiction = value; } } 
		[ZenviNor.FileFormats.Ifc.IfcUtils.Optional]
		[ZenviNor.FileFormats.Ifc.IfcUtils.Inverse(ElementType = typeof(IfcPerson))]
		public  IfcCollection<IfcPerson> ResponsiblePersons { get { return this._responsiblePersons;} set { this._responsiblePersons = value; } } 
		[ZenviNor.FileFormats.Ifc.IfcUtils.Optional]
		public  IfcDate LastUpdateDate { get { return this._lastUpdateDate;} set { this._lastUpdateDate = value; } } 
		[ZenviNor.FileFormats.Ifc.IfcUtils.Optional]
		public  IfcCostValue CurrentValue { get { return this._currentValue;} set { this._currentValue = value; } } 
		[ZenviNor.FileFormats.Ifc.IfcUtils.Optional]
		public  IfcCostValue OriginalValue { get { return this._originalValue;} set { this._originalValue = value; } } 
	}
}
