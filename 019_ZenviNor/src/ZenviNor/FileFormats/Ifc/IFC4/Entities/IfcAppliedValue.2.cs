using System;
using System.CodeDom.Compiler;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.GenericTypes;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.Step.Serialization;

#pragma warning disable CS1591

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    //ENTITY
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAppliedValue : IfcEntityBase
    {

        //ATTRIBUTES
        private IfcLabel _name;
        private IfcText _description;
        private IfcAppliedValueSelect _appliedValue;
        private IfcMeasureWithUnit _unitBasis;
        private IfcDate _applicableDate;
        private IfcDate _fixedUntilDate;
        private IfcLabel _category;
        private IfcLabel _condition;
        private IfcArithmeticOperatorEnum? _arithmeticOperator;
        private IfcCollection<IfcAppliedValue> _components;
        [SimpleValue]
        public IfcLabel Name { get => _name; set => _name = value; }
        [SimpleValue]
        public IfcText Description { get => _description; set => _description = value; }
        [SimpleValue]
        public IfcAppliedValueSelect AppliedValue { get => _appliedValue; set => _appliedValue = value; }
        [SimpleValue]
        public IfcMeasureWithUnit UnitBasis { get => _unitBasis; set => _unitBasis = value; }
        [SimpleValue]
        public IfcDate ApplicableDate { get => _applicableDate; set => _applicableDate = value; }
        [SimpleValue]
        public IfcDate FixedUntilDate { get => _fixedUntilDate; set => _fixedUntilDate = value; }
        [SimpleValue]
        public IfcLabel Category { get => _category; set => _category = value; }
        [SimpleValue]
        public IfcLabel Condition { get => _condition; set => _condition = value; }
        [SimpleValue]
        public IfcArithmeticOperatorEnum? ArithmeticOperator { get => _arithmeticOperator; set => _arithmeticOperator = value; }
        [SimpleValue]
        [CollectionValue(ItemType = typeof(IfcAppliedValue))]
        public IfcCollection<IfcAppliedValue> Components { get => _components; set => _components = value; }

        //INVERSES
        private bool HasExternalReference(IfcExternalReferenceRelationship r)
        {
            if (r.RelatedResourceObjects != null) return r.RelatedResourceObjects.Select(x => x.Value).Contains(this);
            return false;
        }
    }
}
