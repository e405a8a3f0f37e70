using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAsset : IfcGroup
    {
        private IfcIdentifier __Identification;

        private IfcCostValue __OriginalValue;

        private IfcCostValue __CurrentValue;

        private IfcCostValue __TotalReplacementCost;

        private IfcActorSelect __Owner;

        private IfcActorSelect __User;

        private IfcPerson __ResponsiblePerson;

        private IfcDate __IncorporationDate;

        private IfcCostValue __DepreciatedValue;

        [global::Ifc4PropertyTypeAttribute]
        public IfcIdentifier Identification { get { return this.__Identification; } set { this.__Identification = value; } }

        [global::Ifc4PropertyTypeAttribute]
        public IfcCostValue OriginalValue { get { return this.__OriginalValue; } set { this.__OriginalValue = value; } }

        [global::Ifc4PropertyTypeAttribute]
        public IfcCostValue CurrentValue { get { return this.__CurrentValue; } set { this.__CurrentValue = value; } }

        [global::Ifc4PropertyTypeAttribute]
        public IfcCostValue TotalReplacementCost { get { return this.__TotalReplacementCost; } set { this.__TotalReplacementCost = value; } }

        [global::Ifc4PropertyTypeAttribute]
        public IfcActorSelect Owner { get { return this.__Owner; } set { this.__Owner = value; } }

        [global::Ifc4PropertyTypeAttribute]
        public IfcActorSelect User { get { return this.__User; } set { this.__User = value; } }

        [global::Ifc4PropertyTypeAttribute]
        public IfcPerson ResponsiblePerson { get { return this.__ResponsiblePerson; } set { this.__ResponsiblePerson = value; } }

        [global::Ifc4PropertyTypeAttribute]
        public IfcDate IncorporationDate { get { return this.__IncorporationDate; } set { this.__IncorporationDate = value; } }

        [global::Ifc4PropertyTypeAttribute]
        public IfcCostValue DepreciatedValue { get { return this.__DepreciatedValue; } set { this.__DepreciatedValue = value; } }
    }
}
