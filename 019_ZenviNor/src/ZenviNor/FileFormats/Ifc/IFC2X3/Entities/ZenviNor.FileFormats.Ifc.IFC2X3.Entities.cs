using System;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcCartesianPoint2X3 : IfcPoint2X3, IValueSeries, IPointLike, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure2X3> coordinates;

        IfcCollection<double> IValueSeries.GetValues()
        {
            return Coordinates.Select<double>((measure) => { return measure.Value; });
        }

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>

        [EntityAttribute]
        [TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure2X3))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure2X3> Coordinates
        {
            get
            {
                return this.coordinates;
            }
            set
            {
                this.coordinates = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcCartesianTransformationOperator2DnonUniform2X3 : IfcCartesianTransformationOperator2D2X3
    {
        private double scale2;

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>

        [EntityAttribute]
        public double Scale2
        {
            get
            {
                return this.scale2;
            }
            set
            {
                this.scale2 = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcCartesianTransformationOperator2X3 : IfcGeometricRepresentationItem2X3, IIfcDimensionalEntity, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        private IfcDirection2X3 axis1;

        private IfcDirection2X3 axis2;

        private IfcCartesianPoint2X3 localOrigin;

        private double scale;

        IIfcDoubleList IIfcDimensionalEntity.GetSpatialRef()
        {
            return Axis1;
        }

        IIfcDoubleList IIfcDimensionalEntity.GetPlacementRef()
        {
            return Axis2;
        }

        IValueSeries IIfcDimensionalEntity.GetLocalOrigin()
        {
            return LocalOrigin;
        }

        double IIfcDimensionalEntity.GetMagnitude()
        {
            return Scale;
        }

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>

        [EntityAttribute]
        public IfcDirection2X3 Axis1
        {
            get
            {
                return this.axis1;
            }
            set
            {
                this.axis1 = value;
            }
        }

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>

        [EntityAttribute]
        public IfcDirection2X3 Axis2
        {
            get
            {
                return this.axis2;
            }
            set
            {
                this.axis2 = value;
            }
        }

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>

        [EntityAttribute]
        public IfcCartesianPoint2X3 LocalOrigin
        {
            get
            {
                return this.localOrigin;
            }
            set
            {
                this.localOrigin = value;
            }
        }

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>

        [EntityAttribute]
        public double Scale
        {
            get
            {
                return this.scale;
            }
            set
            {
                this.scale = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcCartesianTransformationOperator3D2X3 : IfcCartesianTransformationOperator2X3, IIfcRelation, IIfcDimensionalEntity, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        private IfcDirection2X3 axis3;

        IIfcDoubleList IIfcRelation.GetRelated2()
        {
            return Axis3;
        }

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>
        [EntityAttribute]
        public IfcDirection2X3 Axis3
        {
            get
            {
                return this.axis3;
            }
            set
            {
                this.axis3 = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcCartesianTransformationOperator3DnonUniform2X3 : IfcCartesianTransformationOperator3D2X3
    {
        private double scale2;

        private double scale3;

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>
        [EntityAttribute]
        public double Scale2
        {
            get
            {
                return this.scale2;
            }
            set
            {
                this.scale2 = value;
            }
        }

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>
        [EntityAttribute]
        public double Scale3
        {
            get
            {
                return this.scale3;
            }
            set
            {
                this.scale3 = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcCenterLineProfileDef2X3 : IfcArbitraryOpenProfileDef2X3
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 thickness;

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 Thickness
        {
            get
            {
                return this.thickness;
            }
            set
            {
                this.thickness = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcChamferEdgeFeature2X3 : IfcEdgeFeature2X3
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 width;

        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 height;

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 Width
        {
            get
            {
                return this.width;
            }
            set
            {
                this.width = value;
            }
        }

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 Height
        {
            get
            {
                return this.height;
            }
            set
            {
                this.height = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcChillerType2X3 : IfcEnergyConversionDeviceType2X3
    {
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcChillerTypeEnum2X3> predefinedType = null;

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>
        [EntityAttribute]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcChillerTypeEnum2X3> PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                this.predefinedType = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcCircle2X3 : IfcConic2X3, IMeasurableEntity2, IRangeSpan, ICurve, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 radius;

        double IMeasurableEntity2.GetMeasure()
        {
            return Radius.Value.Value;
        }

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 Radius
        {
            get
            {
                return this.radius;
            }
            set
            {
                this.radius = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcCircleHollowProfileDef2X3 : IfcCircleProfileDef2X3
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 wallThickness;

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 WallThickness
        {
            get
            {
                return this.wallThickness;
            }
            set
            {
                this.wallThickness = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcCircleProfileDef2X3 : IfcParameterizedProfileDef2X3, IEntity, IDimensionedProfile, IGeometryEntity, IIfcEntity, IDrawingEntity
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 radius;

        double IEntity.GetLength()
        {
            return Radius.Value.Value;
        }

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 Radius
        {
            get
            {
                return this.radius;
            }
            set
            {
                this.radius = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcClassification2X3 : IfcEntityBase
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 source;

        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 edition;

        private IfcCalendarDate2X3 editionDate;

        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 name;

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 Source
        {
            get
            {
                return this.source;
            }
            set
            {
                this.source = value;
            }
        }

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 Edition
        {
            get
            {
                return this.edition;
            }
            set
            {
                this.edition = value;
            }
        }

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>
        [EntityAttribute]
        public IfcCalendarDate2X3 EditionDate
        {
            get
            {
                return this.editionDate;
            }
            set
            {
                this.editionDate = value;
            }
        }

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        private bool ClassifiesItem(IfcClassificationItem2X3 item)
        {
            return item.ItemOf != null && item.ItemOf.Equals(this);
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcClassificationItem2X3 : IfcEntityBase
    {
        private IfcClassificationNotationFacet2X3 notation;

        private IfcClassification2X3 itemOf;

        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 title;

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>
        [EntityAttribute]
        public IfcClassificationNotationFacet2X3 Notation
        {
            get
            {
                return this.notation;
            }
            set
            {
                this.notation = value;
            }
        }

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>
        [EntityAttribute]
        public IfcClassification2X3 ItemOf
        {
            get
            {
                return this.itemOf;
            }
            set
            {
                this.itemOf = value;
            }
        }

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
            }
        }

        private bool IsRelatedIn(IfcClassificationItemRelationship2X3 relationship)
        {
            return relationship.RelatedItems != null && relationship.RelatedItems.Contains(this);
        }

        private bool IsRelatingIn(IfcClassificationItemRelationship2X3 relationship)
        {
            return relationship.RelatingItem != null && relationship.RelatingItem.Equals(this);
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcClassificationItemRelationship2X3 : IfcEntityBase
    {
        private IfcClassificationItem2X3 relatingItem;

        private IfcCollection<IfcClassificationItem2X3> relatedItems;

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>
        [EntityAttribute]
        public IfcClassificationItem2X3 RelatingItem
        {
            get
            {
                return this.relatingItem;
            }
            set
            {
                this.relatingItem = value;
            }
        }

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcClassificationItem2X3))]
        public IfcCollection<IfcClassificationItem2X3> RelatedItems
        {
            get
            {
                return this.relatedItems;
            }
            set
            {
                this.relatedItems = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcClassificationNotation2X3 : IfcEntityBase
    {
        private IfcCollection<IfcClassificationNotationFacet2X3> notationFacets;

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcClassificationNotationFacet2X3))]
        public IfcCollection<IfcClassificationNotationFacet2X3> NotationFacets
        {
            get
            {
                return this.notationFacets;
            }
            set
            {
                this.notationFacets = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcClassificationNotationFacet2X3 : IfcEntityBase
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 notationValue;

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3 NotationValue
        {
            get
            {
                return this.notationValue;
            }
            set
            {
                this.notationValue = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcClassificationReference2X3 : IfcExternalReference2X3
    {
        private IfcClassification2X3 referencedSource;

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>
        [EntityAttribute]
        public IfcClassification2X3 ReferencedSource
        {
            get
            {
                return this.referencedSource;
            }
            set
            {
                this.referencedSource = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcCoilType2X3 : IfcEnergyConversionDeviceType2X3
    {
        private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcCoilTypeEnum2X3> predefinedType = null;

        /// <summary>
        /// ENTITY ATTRIBUTE
        /// </summary>
        [EntityAttribute]
        public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcCoilTypeEnum2X3> PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                this.predefinedType = value;
            }
        }
    }

}
