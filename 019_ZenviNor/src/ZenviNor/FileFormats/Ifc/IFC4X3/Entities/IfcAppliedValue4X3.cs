using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcAppliedValue4X3 : IfcEntityBase
	{
        [EntityAttribute]
		public IfcLabel4X3 Name { get; set; }
        [EntityAttribute]
		public IfcText4X3 Description { get; set; }
        [EntityAttribute]
		public IfcAppliedValueSelect4X3 AppliedValue { get; set; }
        [EntityAttribute]
		public IfcMeasureWithUnit4X3 UnitBasis { get; set; }
        [EntityAttribute]
		public IfcDate4X3 ApplicableDate { get; set; }
        [EntityAttribute]
		public IfcDate4X3 FixedUntilDate { get; set; }
        [EntityAttribute]
		public IfcLabel4X3 Category { get; set; }
        [EntityAttribute]
		public IfcLabel4X3 Condition { get; set; }
        [EntityAttribute]
		public IfcArithmeticOperatorEnum4X3? ArithmeticOperator { get; set; }
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcAppliedValue4X3))]
		public IfcCollection<IfcAppliedValue4X3> Components { get; set; }
		bool CanBeReferencedBy_IfcExternalReference_Relates(IfcExternalReferenceRelationship4X3 @this)
        {
            return @this.RelatedResourceObjects?.Select(temp => temp.Value).Contains(this) ?? false;

		}
	}
}
