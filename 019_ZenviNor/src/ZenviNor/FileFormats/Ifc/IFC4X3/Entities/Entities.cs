namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System;


    [System.CodeDom.Compiler.GeneratedCodeAttribute ( "IFCDataModelGenerator", "1.0.0.0" )]
    [System.Runtime.InteropServices.ComVisibleAttribute ( false )]

    public class IfcCartesianPointList2D4X3 : IfcCartesianPointList4X3
    {
        private IfcCollection2D<IfcLengthMeasure4X3> mb_CoordList;
        private IfcCollection<IfcLabel4X3> mb_TagList;

        [EntityAttribute]
        [TypeReference (TargetType = typeof(IfcLengthMeasure4X3) )]
        public IfcCollection2D<IfcLengthMeasure4X3> CoordList
        {

            get
            {
                return mb_CoordList ;
            }
            set
            {
                this.mb_CoordList = value;
            }
        }

        [EntityAttribute]
        [TypeReference (TargetType = typeof(IfcLabel4X3) )]
        public IfcCollection<IfcLabel4X3> TagList
        {

            get
            {
                return mb_TagList ;
            }
            set
            {
                this.mb_TagList = value;
            }
        }
    }

}
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System;


    [System.CodeDom.Compiler.GeneratedCodeAttribute ( "IFCDataModelGenerator", "1.0.0.0" )]
    [System.Runtime.InteropServices.ComVisibleAttribute ( false )]

    public class IfcCartesianPointList3D4X3 : IfcCartesianPointList4X3
    {
        private IfcCollection2D<IfcLengthMeasure4X3> mb_CoordList;
        private IfcCollection<IfcLabel4X3> mb_TagList;

        [EntityAttribute]
        [TypeReference (TargetType = typeof(IfcLengthMeasure4X3) )]
        public IfcCollection2D<IfcLengthMeasure4X3> CoordList
        {

            get
            {
                return mb_CoordList ;
            }
            set
            {
                this.mb_CoordList = value;
            }
        }

        [EntityAttribute]
        [TypeReference (TargetType = typeof(IfcLabel4X3) )]
        public IfcCollection<IfcLabel4X3> TagList
        {

            get
            {
                return mb_TagList ;
            }
            set
            {
                this.mb_TagList = value;
            }
        }
    }

}
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System;


    [System.CodeDom.Compiler.GeneratedCodeAttribute ( "IFCDataModelGenerator", "1.0.0.0" )]
    [System.Runtime.InteropServices.ComVisibleAttribute ( false )]

    public class IfcCartesianTransformationOperator2DnonUniform4X3 : IfcCartesianTransformationOperator2D4X3
    {
        private IfcReal4X3 mb_Scale2;

        [EntityAttribute]
        public IfcReal4X3 Scale2
        {

            get
            {
                return mb_Scale2;
            }
            set
            {
                this.mb_Scale2 = value;
            }
        }
    }

}
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System;


    [System.CodeDom.Compiler.GeneratedCodeAttribute ( "IFCDataModelGenerator", "1.0.0.0" )]
    [System.Runtime.InteropServices.ComVisibleAttribute ( false )]

    public class IfcCartesianTransformationOperator3D4X3 : IfcCartesianTransformationOperator4X3, IIfcRelation, IIfcDimensionalEntity, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        private IfcDirection4X3 mb_Axis3;

        IIfcDoubleList IIfcRelation.GetRelated2()
        {
            return Axis3;
        }

        [EntityAttribute]
        public IfcDirection4X3 Axis3
        {

            get
            {
                return mb_Axis3;
            }
            set
            {
                this.mb_Axis3 = value;
            }
        }
    }

}
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System;


    [System.CodeDom.Compiler.GeneratedCodeAttribute ( "IFCDataModelGenerator", "1.0.0.0" )]
    [System.Runtime.InteropServices.ComVisibleAttribute ( false )]

    public class IfcCartesianTransformationOperator3DnonUniform4X3 : IfcCartesianTransformationOperator3D4X3
    {
        private IfcReal4X3 mb_Scale2;
        private IfcReal4X3 mb_Scale3;

        [EntityAttribute]
        public IfcReal4X3 Scale2
        {

            get
            {
                return mb_Scale2;
            }
            set
            {
                this.mb_Scale2 = value;
            }
        }

        [EntityAttribute]
        public IfcReal4X3 Scale3
        {

            get
            {
                return mb_Scale3;
            }
            set
            {
                this.mb_Scale3 = value;
            }
        }
    }

}
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System;


    [System.CodeDom.Compiler.GeneratedCodeAttribute ( "IFCDataModelGenerator", "1.0.0.0" )]
    [System.Runtime.InteropServices.ComVisibleAttribute ( false )]

    public abstract class IfcCartesianTransformationOperator4X3 : IfcGeometricRepresentationItem4X3, IIfcDimensionalEntity, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        private IfcDirection4X3 mb_Axis1;
        private IfcDirection4X3 mb_Axis2;
        private IfcCartesianPoint4X3 mb_LocalOrigin;
        private IfcReal4X3 mb_Scale;

        IIfcDoubleList IIfcDimensionalEntity.GetSpatialRef()
        {
            return Axis1;
        }
        IIfcDoubleList IIfcDimensionalEntity.GetPlacementRef()
        {
            return Axis2;
        }
        IValueSeries IIfcDimensionalEntity.GetOrigin()
        {
            return LocalOrigin;
        }
        double IIfcDimensionalEntity.GetMagnitude()
        {
            return Scale == null ? 1.0f : Scale .Value;
        }

        [EntityAttribute]
        public IfcDirection4X3 Axis1
        {

            get
            {
                return mb_Axis1;
            }
            set
            {
                this.mb_Axis1 = value;
            }
        }

        [EntityAttribute]
        public IfcDirection4X3 Axis2
        {

            get
            {
                return mb_Axis2;
            }
            set
            {
                this.mb_Axis2 = value;
            }
        }

        [EntityAttribute]
        public IfcCartesianPoint4X3 LocalOrigin
        {

            get
            {
                return mb_LocalOrigin;
            }
            set
            {
                this.mb_LocalOrigin = value;
            }
        }

        [EntityAttribute]
        public IfcReal4X3 Scale
        {

            get
            {
                return mb_Scale;
            }
            set
            {
                this.mb_Scale = value;
            }
        }
    }

}
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System;


    [System.CodeDom.Compiler.GeneratedCodeAttribute ( "IFCDataModelGenerator", "1.0.0.0" )]
    [System.Runtime.InteropServices.ComVisibleAttribute ( false )]

    public class IfcCenterLineProfileDef4X3 : IfcArbitraryOpenProfileDef4X3
    {
        private IfcPositiveLengthMeasure4X3 mb_Thickness;

        [EntityAttribute]
        public IfcPositiveLengthMeasure4X3 Thickness
        {

            get
            {
                return mb_Thickness;
            }
            set
            {
                this.mb_Thickness = value;
            }
        }
    }

}
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System;


    [System.CodeDom.Compiler.GeneratedCodeAttribute ( "IFCDataModelGenerator", "1.0.0.0" )]
    [System.Runtime.InteropServices.ComVisibleAttribute ( false )]

    public class IfcChiller4X3 : IfcEnergyConversionDevice4X3
    {
        private IfcChillerTypeEnum4X3? mb_PredefinedType;

        [EntityAttribute]
        public IfcChillerTypeEnum4X3? PredefinedType
        {

            get
            {
                return mb_PredefinedType;
            }
            set
            {
                this.mb_PredefinedType = value;
            }
        }
    }

}
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System;


    [System.CodeDom.Compiler.GeneratedCodeAttribute ( "IFCDataModelGenerator", "1.0.0.0" )]
    [System.Runtime.InteropServices.ComVisibleAttribute ( false )]

    public class IfcChillerType4X3 : IfcEnergyConversionDeviceType4X3
    {
        private IfcChillerTypeEnum4X3? mb_PredefinedType;

        [EntityAttribute]
        public IfcChillerTypeEnum4X3? PredefinedType
        {

            get
            {
                return mb_PredefinedType;
            }
            set
            {
                this.mb_PredefinedType = value;
            }
        }
    }

}
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System;


    [System.CodeDom.Compiler.GeneratedCodeAttribute ( "IFCDataModelGenerator", "1.0.0.0" )]
    [System.Runtime.InteropServices.ComVisibleAttribute ( false )]

    public class IfcChimney4X3 : IfcBuiltElement4X3
    {
        private IfcChimneyTypeEnum4X3? mb_PredefinedType;

        [EntityAttribute]
        public IfcChimneyTypeEnum4X3? PredefinedType
        {

            get
            {
                return mb_PredefinedType;
            }
            set
            {
                this.mb_PredefinedType = value;
            }
        }
    }

}
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System;


    [System.CodeDom.Compiler.GeneratedCodeAttribute ( "IFCDataModelGenerator", "1.0.0.0" )]
    [System.Runtime.InteropServices.ComVisibleAttribute ( false )]

    public class IfcChimneyType4X3 : IfcBuiltElementType4X3
    {
        private IfcChimneyTypeEnum4X3? mb_PredefinedType;

        [EntityAttribute]
        public IfcChimneyTypeEnum4X3? PredefinedType
        {

            get
            {
                return mb_PredefinedType;
            }
            set
            {
                this.mb_PredefinedType = value;
            }
        }
    }

}
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System;


    [System.CodeDom.Compiler.GeneratedCodeAttribute ( "IFCDataModelGenerator", "1.0.0.0" )]
    [System.Runtime.InteropServices.ComVisibleAttribute ( false )]

    public class IfcCircle4X3 : IfcConic4X3, IMeasurableEntity2, IRangeSpan, ICurve, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        private IfcPositiveLengthMeasure4X3 mb_Radius;

        double IMeasurableEntity2.GetMeasure()
        {
            return Radius .Value.Value;
        }

        [EntityAttribute]
        public IfcPositiveLengthMeasure4X3 Radius
        {

            get
            {
                return mb_Radius;
            }
            set
            {
                this.mb_Radius = value;
            }
        }
    }

}
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System;


    [System.CodeDom.Compiler.GeneratedCodeAttribute ( "IFCDataModelGenerator", "1.0.0.0" )]
    [System.Runtime.InteropServices.ComVisibleAttribute ( false )]

    public class IfcCircleHollowProfileDef4X3 : IfcCircleProfileDef4X3
    {
        private IfcPositiveLengthMeasure4X3 mb_WallThickness;

        [EntityAttribute]
        public IfcPositiveLengthMeasure4X3 WallThickness
        {

            get
            {
                return mb_WallThickness;
            }
            set
            {
                this.mb_WallThickness = value;
            }
        }
    }

}
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System;


    [System.CodeDom.Compiler.GeneratedCodeAttribute ( "IFCDataModelGenerator", "1.0.0.0" )]
    [System.Runtime.InteropServices.ComVisibleAttribute ( false )]

    public class IfcCircleProfileDef4X3 : IfcParameterizedProfileDef4X3, IEntity, IIfcCoordinate, IProfileDefinition, IIfcEntity, IDrawingEntity
    {
        private IfcPositiveLengthMeasure4X3 mb_Radius;

        double IEntity.GetLength()
        {
            return Radius .Value.Value;
        }

        [EntityAttribute]
        public IfcPositiveLengthMeasure4X3 Radius
        {

            get
            {
                return mb_Radius;
            }
            set
            {
                this.mb_Radius = value;
            }
        }
    }

}
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using System;


    [System.CodeDom.Compiler.GeneratedCodeAttribute ( "IFCDataModelGenerator", "1.0.0.0" )]
    [System.Runtime.InteropServices.ComVisibleAttribute ( false )]

    public class IfcClassification4X3 : IfcExternalInformation4X3
    {
        private IfcLabel4X3 mb_Source;
        private IfcLabel4X3 mb_Edition;
        private IfcDate4X3 mb_EditionDate;
        private IfcLabel4X3 mb_Name;
        private IfcText4X3 mb_Description;
        private IfcURIReference4X3 mb_Specification;
        private IfcCollection<IfcIdentifier4X3> mb_ReferenceTokens;

        [EntityAttribute]
        public IfcLabel4X3 Source
        {

            get
            {
                return mb_Source;
            }
            set
            {
                this.mb_Source = value;
            }
        }

        [EntityAttribute]
        public IfcLabel4X3 Edition
        {

            get
            {
                return mb_Edition;
            }
            set
            {
                this.mb_Edition = value;
            }
        }

        [EntityAttribute]
        public IfcDate4X3 EditionDate
        {

            get
            {
                return mb_EditionDate;
            }
            set
            {
                this.mb_EditionDate = value;
            }
        }

        [EntityAttribute]
        public IfcLabel4X3 Name
        {

            get
            {
                return mb_Name;
            }
            set
            {
                this.mb_Name = value;
            }
        }

        [EntityAttribute]
        public IfcText4X3 Description
        {

            get
            {
                return mb_Description;
            }
            set
            {
                this.mb_Description = value;
            }
        }

        [EntityAttribute]
        public IfcURIReference4X3 Specification
        {

            get
            {
                return mb_Specification;
            }
            set
            {
                this.mb_Specification = value;
            }
        }

        [EntityAttribute]
        [TypeReference (TargetType = typeof(IfcIdentifier4X3) )]
        public IfcCollection<IfcIdentifier4X3> ReferenceTokens
        {

            get
            {
                return mb_ReferenceTokens ;
            }
            set
            {
                this.mb_ReferenceTokens = value;
            }
        }
        private bool IsRelatingClassification( IfcRelAssociatesClassification4X3 a)
        {
            return a.RelatingClassification != null && a.RelatingClassification .Equals(this);
        }
        private bool IsReferencedSource( IfcClassificationReference4X3 a)
        {
            return a.ReferencedSource != null && a.ReferencedSource .Equals(this);
        }
    }

}
