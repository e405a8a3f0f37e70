namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    // A set of occurrence attributes specific for the window lining layout.
    //
    // In addition to these occurrence-based properties, a window lining also has a set of type-based attributes (in IfcWindowLining) and a eventual shape representation (defining the outer boundary and materials as such).

    // 32 StartE3-Entity-Starts/E3-entities/IfcWindowLiningProperties.xmlz

    // **Definition from IAI:*** A set of occurrence attributes specific for the window lining layout.
    //
    //In addition to these occurrence-based properties, a window lining also has a set of type-based attributes (in IfcWindowLining) and a eventual shape representation (defining the outer boundary and materials as such).

    // 32 EndE3-Entity-Starts/E3-entities/IfcWindowLiningProperties.xmlz
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcWindowLiningProperties : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcPropertySetDefinition
    {
        /// <summary>
        /// Depth of the window lining into wall direction. Most often it is equal to the thickness of the wall.
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure LiningDepth
        {
            get;
            set;
        }

        /// <summary>
        /// Thickness of the frame 'rim'. Most often it is equal to the width of the surrounding wall, minus a small tolerance.
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure LiningThickness
        {
            get;
            set;
        }

        /// <summary>
        /// Cross dimension used for transom profile.
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure TransomThickness
        {
            get;
            set;
        }

        /// <summary>
        /// Cross dimension used for mullion profile.
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure MullionThickness
        {
            get;
            set;
        }

        /// <summary>
        /// Ratio of the first transoms center position to the overall frame rim height. Normally set to 0.5, resulting in a window upper and lower part of same height.
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcNormalisedRatioMeasure FirstTransomOffset
        {
            get;
            set;
        }

        /// <summary>
        /// Ratio of the second transoms center position to the height of the lower window part. Normally set to 0.5, resulting in a lower window part split into two parts of same height.
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcNormalisedRatioMeasure SecondTransomOffset
        {
            get;
            set;
        }

        /// <summary>
        /// Ratio of the first mullion center position to the overall frame rim width. Normally set to 0.5, resulting in a window left and right part of same width.
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcNormalisedRatioMeasure FirstMullionOffset
        {
            get;
            set;
        }

        /// <summary>
        /// Ratio of the second mullions center position to the width of the folowing window section. This parameter is ignored, if the number of mullions equals 1. Normally set to 0.5, resulting in left and right part of same width.
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcNormalisedRatioMeasure SecondMullionOffset
        {
            get;
            set;
        }

        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcShapeAspect ShapeAspectStyle
        {
            get;
            set;
        }
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
