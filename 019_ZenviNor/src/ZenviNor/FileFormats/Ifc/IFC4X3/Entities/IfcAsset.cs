using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAsset : IfcGroup
    {
        private IfcIdentifier _identification;
        private IfcCostValue _originalValue;
        private IfcCostValue _currentValue;
        private IfcCostValue _totalReplacementCost;
        private IfcActorSelect _owner;
        private IfcActorSelect _user;
        private IfcPerson _responsiblePerson;
        private IfcDate _incorporationDate;
        private IfcCostValue _depreciatedValue;

        [LateLoader]
        public IfcIdentifier Identification
        {
            get => _identification;
            set => _identification = value;
        }

        [LateLoader]
        public IfcCostValue OriginalValue
        {
            get => _originalValue;
            set => _originalValue = value;
        }

        [LateLoader]
        public IfcCostValue CurrentValue
        {
            get => _currentValue;
            set => _currentValue = value;
        }

        [LateLoader]
        public IfcCostValue TotalReplacementCost
        {
            get => _totalReplacementCost;
            set => _totalReplacementCost = value;
        }

        [LateLoader]
        public IfcActorSelect Owner
        {
            get => _owner;
            set => _owner = value;
        }

        [LateLoader]
        public IfcActorSelect User
        {
            get => _user;
            set => _user = value;
        }

        [LateLoader]
        public IfcPerson ResponsiblePerson
        {
            get => _responsiblePerson;
            set => _responsiblePerson = value;
        }

        [LateLoader]
        public IfcDate IncorporationDate
        {
            get => _incorporationDate;
            set => _incorporationDate = value;
        }

        [LateLoader]
        public IfcCostValue DepreciatedValue
        {
            get => _depreciatedValue;
            set => _depreciatedValue = value;
        }
    }
}
