using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Kernel;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types.Formatting;
using System;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    ///
    /// <summary>
    /// ENTITY IfcCraneRailFShapeProfileDef
    /// </summary>
    ///
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCraneRailFShapeProfileDef : IfcParameterizedProfileDef, ICraneRailFShapeProfile, IParameterizedProfile, IProfileDefinition, IIfcEntity, IDrawingEntity
    {
        double ICraneRailFShapeProfile.GetOverallHeight() { return OverallHeight.Value.Value; }

        double ICraneRailFShapeProfile.GetRadius() { return Radius.Value.Value; }

        double ICraneRailFShapeProfile.GetHeadWidth() { return HeadWidth.Value.Value; }

        double ICraneRailFShapeProfile.GetHeadDepth2() { return HeadDepth2.Value.Value; }

        double ICraneRailFShapeProfile.GetHeadDepth3() { return HeadDepth3.Value.Value; }

        double ICraneRailFShapeProfile.GetWebThickness() { return WebThickness.Value.Value; }

        double ICraneRailFShapeProfile.GetBaseDepth1() { return BaseDepth1.Value.Value; }

        double ICraneRailFShapeProfile.GetBaseDepth2() { return BaseDepth2.Value.Value; }

        /// <summary>Retrieves Attribute OverallHeight, type = IfcPositiveLengthMeasure</summary>
        [IfcAttribute] 
        public IfcPositiveLengthMeasure OverallHeight
        {
            get;
            set;
        }

        /// <summary>Retrieves Attribute HeadWidth, type = IfcPositiveLengthMeasure</summary>
        [IfcAttribute] 
        public IfcPositiveLengthMeasure HeadWidth
        {
            get;
            set;
        }

        /// <summary>Retrieves Attribute Radius, type = IfcPositiveLengthMeasure</summary>
        [IfcAttribute] 
        public IfcPositiveLengthMeasure Radius
        {
            get;
            set;
        }

        /// <summary>Retrieves Attribute HeadDepth2, type = IfcPositiveLengthMeasure</summary>
        [IfcAttribute] 
        public IfcPositiveLengthMeasure HeadDepth2
        {
            get;
            set;
        }

        /// <summary>Retrieves Attribute HeadDepth3, type = IfcPositiveLengthMeasure</summary>
        [IfcAttribute] 
        public IfcPositiveLengthMeasure HeadDepth3
        {
            get;
            set;
        }

        /// <summary>Retrieves Attribute WebThickness, type = IfcPositiveLengthMeasure</summary>
        [IfcAttribute] 
        public IfcPositiveLengthMeasure WebThickness
        {
            get;
            set;
        }

        /// <summary>Retrieves Attribute BaseDepth1, type = IfcPositiveLengthMeasure</summary>
        [IfcAttribute] 
        public IfcPositiveLengthMeasure BaseDepth1
        {
            get;
            set;
        }

        /// <summary>Retrieves Attribute BaseDepth2, type = IfcPositiveLengthMeasure</summary>
        [IfcAttribute] 
        public IfcPositiveLengthMeasure BaseDepth2
        {
            get;
            set;
        }

        /// <summary>Retrieves Attribute CentreOfGravityInY, type = IfcPositiveLengthMeasure</summary>
        [IfcAttribute] 
        public IfcPositiveLengthMeasure CentreOfGravityInY
        {
            get;
            set;
        }
    }
}
