using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcInventory2X3 : IfcGroup2X3
    {
        IfcInventoryTypeEnum2X3? _inventoryType;
        IfcActorSelect2X3 _jurisdiction;
        IfcCollection<IfcPerson2X3> _responsiblePersons;
        IfcCalendarDate2X3 _lastUpdateDate;
        IfcCostValue2X3 _currentValue;
        IfcCostValue2X3 _originalValue;

        [EntityAttribute()]
        public IfcInventoryTypeEnum2X3? InventoryType
        {
            get { return this._inventoryType; }
            set { this._inventoryType = value; }
        }

        [EntityAttribute()]
        public IfcActorSelect2X3 Jurisdiction
        {
            get { return this._jurisdiction; }
            set { this._jurisdiction = value; }
        }

        [EntityAttribute()]
        [TypeReference(TargetType = typeof(IfcPerson2X3))]
        public IfcCollection<IfcPerson2X3> ResponsiblePersons
        {
            get { return this._responsiblePersons; }
            set { this._responsiblePersons = value; }
        }

        [EntityAttribute()]
        public IfcCalendarDate2X3 LastUpdateDate
        {
            get { return this._lastUpdateDate; }
            set { this._lastUpdateDate = value; }
        }

        [EntityAttribute()]
        public IfcCostValue2X3 CurrentValue
        {
            get { return this._currentValue; }
            set { this._currentValue = value; }
        }

        [EntityAttribute()]
        public IfcCostValue2X3 OriginalValue
        {
            get { return this._originalValue; }
            set { this._originalValue = value; }
        }
    }
}
