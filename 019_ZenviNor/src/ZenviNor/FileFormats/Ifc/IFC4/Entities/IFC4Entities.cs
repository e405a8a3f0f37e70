using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcCoordinateOperation : IfcEntityBase
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCoordinateReferenceSystemSelect sourceCRS;
        private ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcCoordinateReferenceSystem targetCRS;
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCoordinateReferenceSystemSelect SourceCRS
        {
            get => this.sourceCRS;
            set => this.sourceCRS = value;
        }
        
        [IfcAttribute]
        public IfcCoordinateReferenceSystem TargetCRS
        {
            get => this.targetCRS;
            set => this.targetCRS = value;
        }
    }
    
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcCoordinateReferenceSystem : IfcEntityBase
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel name;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText description;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier geodeticDatum;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier verticalDatum;
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel Name
        {
            get => this.name;
            set => this.name = value;
        }
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcText Description
        {
            get => this.description;
            set => this.description = value;
        }
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier GeodeticDatum
        {
            get => this.geodeticDatum;
            set => this.geodeticDatum = value;
        }
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcIdentifier VerticalDatum
        {
            get => this.verticalDatum;
            set => this.verticalDatum = value;
        }
        
        private bool IsSourceCRSOf(IfcCoordinateOperation operation)
        {
            if ((operation.SourceCRS != null))
            {
                return operation.SourceCRS.Equals(this);
            }
            
            return false;
        }
    }
    
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCostItem : IfcControl
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCostItemTypeEnum? predefinedType;
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcCostValue> costValues;
        
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcPhysicalQuantity> costQuantities;
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCostItemTypeEnum? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
        
        [IfcAttribute]
        [IfcCollectionItem(ItemType = typeof(IfcCostValue))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcCostValue> CostValues
        {
            get => this.costValues;
            set => this.costValues = value;
        }
        
        [IfcAttribute]
        [IfcCollectionItem(ItemType = typeof(IfcPhysicalQuantity))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcPhysicalQuantity> CostQuantities
        {
            get => this.costQuantities;
            set => this.costQuantities = value;
        }
    }
    
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCostSchedule : IfcControl
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCostScheduleTypeEnum? predefinedType;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel status;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDateTime submittedOn;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDateTime updateDate;

        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCostScheduleTypeEnum? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLabel Status
        {
            get => this.status;
            set => this.status = value;
        }
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDateTime SubmittedOn
        {
            get => this.submittedOn;
            set => this.submittedOn = value;
        }
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDateTime UpdateDate
        {
            get => this.updateDate;
            set => this.updateDate = value;
        }
    }
    
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCovering : IfcBuildingElement
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCoveringTypeEnum? predefinedType;
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCoveringTypeEnum? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
        
        private bool IsCoveringOfSpaces(IfcRelCoversSpaces relation)
        {
            if ((relation.RelatedCoverings != null))
            {
                return relation.RelatedCoverings.Contains(this);
            }
            
            return false;
        }
        
        private bool IsCoveringOfElements(IfcRelCoversBldgElements relation)
        {
            if ((relation.RelatedCoverings != null))
            {
                return relation.RelatedCoverings.Contains(this);
            }
            
            return false;
        }
    }
    
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCoveringType : IfcBuildingElementType
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCoveringTypeEnum? predefinedType;
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCoveringTypeEnum? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
    }
    
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCrewResource : IfcConstructionResource
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCrewResourceTypeEnum? predefinedType;
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCrewResourceTypeEnum? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
    }
    
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCrewResourceType : IfcConstructionResourceType
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCrewResourceTypeEnum? predefinedType;
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCrewResourceTypeEnum? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
    }
    
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcCsgPrimitive3D : IfcGeometricRepresentationItem, IIfcPlacement3DWithLocalAxes, IPersistEntity, IInstantiableEntity, IIfcEntity, IDrawingEntity
    {
        private IfcAxis2Placement3D position;

        IIfcAxis2Placement3D IIfcPlacement3DWithLocalAxes.GetPosition()
        {
            return this.Position;
        }
        
        [IfcAttribute]
        public IfcAxis2Placement3D Position
        {
            get => this.position;
            set => this.position = value;
        }
    }
    
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCsgSolid : IfcSolidModel, IIfcCsgSolid, IIfcSolidModel, IPersistEntity, IInstantiableEntity, IIfcEntity, IDrawingEntity
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCsgSelect treeRootExpression;

        IIfcSelect IIfcCsgSolid.GetTreeRootExpression()
        {
            return this.TreeRootExpression;
        }
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCsgSelect TreeRootExpression
        {
            get => this.treeRootExpression;
            set => this.treeRootExpression = value;
        }
    }
    
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCurrencyRelationship : IfcResourceLevelRelationship
    {
        private IfcMonetaryUnit relatingMonetaryUnit;
        private IfcMonetaryUnit relatedMonetaryUnit;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveRatioMeasure exchangeRate;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDateTime rateDateTime;
        private IfcLibraryInformation rateSource;
        
        [IfcAttribute]
        public IfcMonetaryUnit RelatingMonetaryUnit
        {
            get => this.relatingMonetaryUnit;
            set => this.relatingMonetaryUnit = value;
        }
        
        [IfcAttribute]
        public IfcMonetaryUnit RelatedMonetaryUnit
        {
            get => this.relatedMonetaryUnit;
            set => this.relatedMonetaryUnit = value;
        }
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveRatioMeasure ExchangeRate
        {
            get => this.exchangeRate;
            set => this.exchangeRate = value;
        }
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDateTime RateDateTime
        {
            get => this.rateDateTime;
            set => this.rateDateTime = value;
        }
        
        [IfcAttribute]
        public IfcLibraryInformation RateSource
        {
            get => this.rateSource;
            set => this.rateSource = value;
        }
    }
    
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCurtainWall : IfcBuildingElement
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCurtainWallTypeEnum? predefinedType;
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCurtainWallTypeEnum? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
    }
    
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCurtainWallType : IfcBuildingElementType
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCurtainWallTypeEnum? predefinedType;
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCurtainWallTypeEnum? PredefinedType
        {
            get => this.predefinedType;
            set => this.predefinedType = value;
        }
    }
    
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCurveBoundedPlane : IfcBoundedSurface
    {
        private IfcPlane basisSurface;
        private IfcCurve outerBoundary;
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcCurve> innerBoundaries;
        
        [IfcAttribute]
        public IfcPlane BasisSurface
        {
            get => this.basisSurface;
            set => this.basisSurface = value;
        }
        
        [IfcAttribute]
        public IfcCurve OuterBoundary
        {
            get => this.outerBoundary;
            set => this.outerBoundary = value;
        }
        
        [IfcAttribute]
        [IfcCollectionItem(ItemType = typeof(IfcCurve))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcCurve> InnerBoundaries
        {
            get => this.innerBoundaries;
            set => this.innerBoundaries = value;
        }
    }
    
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCurveBoundedSurface : IfcBoundedSurface
    {
        private IfcSurface basisSurface;
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcBoundaryCurve> boundaries;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBoolean implicitOuter;
        
        [IfcAttribute]
        public IfcSurface BasisSurface
        {
            get => this.basisSurface;
            set => this.basisSurface = value;
        }
        
        [IfcAttribute]
        [IfcCollectionItem(ItemType = typeof(IfcBoundaryCurve))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcBoundaryCurve> Boundaries
        {
            get => this.boundaries;
            set => this.boundaries = value;
        }
        
        [IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcBoolean ImplicitOuter
        {
            get => this.implicitOuter;
            set => this.implicitOuter = value;
        }
    }
}
