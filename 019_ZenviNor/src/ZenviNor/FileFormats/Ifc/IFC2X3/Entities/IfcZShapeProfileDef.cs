namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    // An IfcZShapeProfileDef is a cross profile that if defined in the x-y-plane, has its cross section along the y-axis and the extrusion along the z axis.

    // 34 StartIfcProfileResource/Lexical/ifczshapeprofiledef.xmlz

    // **Definition from IAI:*** An IfcZshapeProfileDef is a cross profile that if defined in the x-y-plane, has its cross section along the y-axis and the extrusion along the z axis.

    // 34 EndIfcProfileResource/Lexical/ifczshapeprofiledef.xmlz
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcZShapeProfileDef : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcParameterizedProfileDef, IZShapeProfile, IParameterizedProfile, IProfile, IIfcEntity, IDrawingEntity
    {
        double IZShapeProfile.GetDepth()
        {
            return Depth.Value.Value;
        }

        double IZShapeProfile.GetFlangeWidth()
        {
            return FlangeWidth.Value.Value;
        }

        double IZShapeProfile.GetWebThickness()
        {
            return WebThickness.Value.Value;
        }

        double IZShapeProfile.GetFlangeThickness()
        {
            return FlangeThickness.Value.Value;
        }

        double IZShapeProfile.GetFilletRadius()
        {
            if (FilletRadius == null)
            {
                return 0d;
            }

            return FilletRadius.Value.Value;
        }

        double IZShapeProfile.GetEdgeRadius()
        {
            if (EdgeRadius == null)
            {
                return 0d;
            }

            return EdgeRadius.Value.Value;
        }

        /// <summary>
        /// Depth of the Z section
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure Depth
        {
            get;
            set;
        }

        /// <summary>
        /// Width of the flange
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure FlangeWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Thickness of the web
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure WebThickness
        {
            get;
            set;
        }

        /// <summary>
        /// Thickness of the flanges
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure FlangeThickness
        {
            get;
            set;
        }

        /// <summary>
        /// Radius of internal fillet connecting web and flanges
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure FilletRadius
        {
            get;
            set;
        }

        /// <summary>
        /// Radius of flange edges
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure EdgeRadius
        {
            get;
            set;
        }
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
