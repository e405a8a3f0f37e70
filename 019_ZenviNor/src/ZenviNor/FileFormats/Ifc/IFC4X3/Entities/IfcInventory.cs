//- ReSharper disable All
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IfcUtils;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types.Controllers.IfcEnums;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types.Controllers.IfcTypes;
using System;
using System.Linq;
using System.Reflection;
using ZenviNor.FileFormats.Ifc.IfcUtils.Implementation;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
using static IfcGUID;
////<summary>
////Inventory groups facilitate common management tasks associated with facility components and resources that may need to be counted as an asset and replenished at predefined times (such as replacement of wear items; for example, oil changes, filters, batteries). Such items can be grouped by type, and an inventory group may, for example, record the total number or area administered under the survey; individual items also can be grouped where an inevitable series of maintenance events is anticipated (for example, for Preventive Maintenance).
////</summary>
///<remarks>
/// <para>
/// Definition from IFC4X3 documentation: Inventory is a type of group, which may be defined for the purpose of identifying a collection of items that falls under a survey and may also be assigned to a cost item.  Such items can be grouped by type, and an inventory group may, for example, record the total number or area administered under the inventory of a predefined collection of items. The inventory might further subdivide items into inventory subsets inventory subsets (including other inventory) that are subordinate to a particular inventory.
/// It is recommended that this entity be used in conjunction with Property Sets (e.g., Pset_TypeDrivenInventory) to formalize an equipment inventory and associated maintenance strategy. 
///HISTORY New entity in IFC4
///</para>
///</remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcInventory : IfcGroup 
{

		#region IFC4X3 Specification Attributes

		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcInventoryTypeEnum> _predefinedType; 
		/// <summary>
		///Identifies the predefined types of an inventory from which the type required may be set.
		/// </summary>
		[PropertyInfo]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcInventoryTypeEnum> PredefinedType 
		{
			 get => _predefinedType;
			 set => _predefinedType = value;
		}
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcActorSelect _jurisdiction; 
		/// <summary>
		///Reference to the organization for which the inventory is being performed.
		/// </summary>
		[PropertyInfo]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcActorSelect Jurisdiction 
		{
			 get => _jurisdiction;
			 set => _jurisdiction = value;
		}
		private IfcCollection<IfcPerson> _responsiblePersons; 
		/// <summary>
		///Reference to one or more persons that are responsible.
		/// </summary>
		[PropertyInfo]
		[CollectionSetter(typeof(IfcPerson))]
		public IfcCollection<IfcPerson> ResponsiblePersons 
		{
			 get => _responsiblePersons;
			 set => _responsiblePersons = value;
		}
		private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDate _lastUpdateDate; 
		/// <summary>
		///Date on which the inventory was last updated. The date is omitted if the inventory has not yet been updated.
		/// </summary>
		[PropertyInfo]
		public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcDate LastUpdateDate 
		{
			 get => _lastUpdateDate;
			 set => _lastUpdateDate = value;
		}
		private IfcCostValue _currentValue; 
		/// <summary>
		///An inventory of assets might be reported  based on cost that represents current value of the assets being inventoried.
		/// </summary>
		[PropertyInfo]
		public IfcCostValue CurrentValue 
		{
			 get => _currentValue;
			 set => _currentValue = value;
		}
		private IfcCostValue _originalValue; 
		/// <summary>
		///An inventory of assets might be reported  based on cost that represents original cost of the assets being inventoried.
		/// </summary>
		[PropertyInfo]
		public IfcCostValue OriginalValue 
		{
			 get => _originalValue;
			 set => _originalValue = value;
		}
		#endregion
}
} //namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
