using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.EntityAttributes;
using ZenviNor.FileFormats.Ifc.Exceptions;
using ZenviNor.FileFormats.Ifc.SPFReader;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	
	public class IfcInventory : IfcGroup
	{
		
		private IfcInventoryTypeEnum? _inventoryType;
		private IfcActorSelect _jurisdiction;
		private IfcCollection<IfcPerson> _responsiblePersons;
		private IfcCalendarDate _lastUpdateDate;
		private IfcCostValue _currentValue;
		private IfcCostValue _originalValue;
		
		[EntityAttributeAttribute]
		public IfcInventoryTypeEnum? InventoryType
		{
			get
			{
				return _inventoryType;
			}
			set
			{
				_inventoryType = value;
			}
		}
		
		[EntityAttributeAttribute]
		public IfcActorSelect Jurisdiction
		{
			get
			{
				return _jurisdiction;
			}
			set
			{
				_jurisdiction = value;
			}
		}
		
		[EntityAttributeAttribute]
		[InverseAttributeAttribute(typeof(IfcPerson))]
		public IfcCollection<IfcPerson> ResponsiblePersons
		{
			get
			{
				return _responsiblePersons;
			}
			set
			{
				_responsiblePersons = value;
			}
		}
		
		[EntityAttributeAttribute]
		public IfcCalendarDate LastUpdateDate
		{
			get
			{
				return _lastUpdateDate;
			}
			set
			{
				_lastUpdateDate = value;
			}
		}
		
		[EntityAttributeAttribute]
		public IfcCostValue CurrentValue
		{
			get
			{
				return _currentValue;
			}
			set
			{
				_currentValue = value;
			}
		}
		
		[EntityAttributeAttribute]
		public IfcCostValue OriginalValue
		{
			get
			{
				return _originalValue;
			}
			set
			{
				_originalValue = value;
			}
		}
	}
} 
