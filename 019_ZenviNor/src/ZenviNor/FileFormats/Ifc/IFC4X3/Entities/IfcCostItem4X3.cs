using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Step;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCostItem4X3 : IfcControl4X3
    {
        #region Implementation of IfcCostItem

        IfcCostItemTypeEnum4X3? predefinedType;
		[EntityAttribute]
        public IfcCostItemTypeEnum4X3? PredefinedType
        {
			get => predefinedType;
			set => predefinedType = value;
		}
		IfcCollection<IfcCostValue4X3> costValues;
		[EntityAttribute]
        [TypeReference(TargetType = typeof(IfcCostValue4X3))]
        public IfcCollection<IfcCostValue4X3> CostValues
        {
			get => costValues;
			set => costValues = value;
		}
		IfcCollection<IfcPhysicalQuantity4X3> costQuantities;
		[EntityAttribute]
        [TypeReference(TargetType = typeof(IfcPhysicalQuantity4X3))]
        public IfcCollection<IfcPhysicalQuantity4X3> CostQuantities
        {
			get => costQuantities;
			set => costQuantities = value;
		}
        #endregion
    }
}
