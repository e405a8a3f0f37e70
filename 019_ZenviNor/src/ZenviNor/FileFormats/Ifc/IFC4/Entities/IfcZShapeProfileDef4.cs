using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// Defines a profile with a 'z' section (two 'l' profiles)
    /// </summary>
    /// <remarks>
    /// IFC definition: [URL 'https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcprofileresource/lexical/ifczshapeprofiledef.htm'].
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcZShapeProfileDef4 : IfcParameterizedProfileDef4, IBoundingBoxProvider, IIfcCoordinate, IProfileDefinition, IIfcEntity, IDrawingEntity
    {
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 depth;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 flangeWidth;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 webThickness;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 flangeThickness;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNonNegativeLengthMeasure4 filletRadius;
        private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNonNegativeLengthMeasure4 edgeRadius;

        double IBoundingBoxProvider.GetMinX()
        {
            return this.Depth.Value.Value;
        }

        double IBoundingBoxProvider.GetMaxX()
        {
            return this.FlangeWidth.Value.Value;
        }

        double IBoundingBoxProvider.GetMinY()
        {
            return this.WebThickness.Value.Value;
        }

        double IBoundingBoxProvider.GetMaxY()
        {
            return this.FlangeThickness.Value.Value;
        }

        double IBoundingBoxProvider.GetMinZ()
        {
            return this.FilletRadius == null ? 0.0 : this.FilletRadius.Value.Value;
        }

        double IBoundingBoxProvider.GetMaxZ()
        {
            return this.EdgeRadius == null ? 0.0 : this.EdgeRadius.Value.Value;
        }

        /// <summary>
        /// The overall depth of the profile.
        /// </summary>
        /// <remarks>
        /// IFC definition: [URL 'https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcprofileresource/lexical/ifczshapeprofiledef.htm'].
        /// </remarks>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 Depth
        {
            get
            {
                ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 result = this.depth;
                return result;
            }
            set
            {
                depth = value;
            }
        }

        /// <summary>
        /// The overall width of the flange of the profile.
        /// </summary>
        /// <remarks>
        /// IFC definition: [URL 'https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcprofileresource/lexical/ifczshapeprofiledef.htm'].
        /// </remarks>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 FlangeWidth
        {
            get
            {
                ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 result = this.flangeWidth;
                return result;
            }
            set
            {
                flangeWidth = value;
            }
        }

        /// <summary>
        /// The web thickness for the centreline of the wall of the profile.
        /// </summary>
        /// <remarks>
        /// IFC definition: [URL 'https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcprofileresource/lexical/ifczshapeprofiledef.htm'].
        /// </remarks>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 WebThickness
        {
            get
            {
                ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 result = this.webThickness;
                return result;
            }
            set
            {
                webThickness = value;
            }
        }

        /// <summary>
        /// The thickness of the flange of the profile.
        /// </summary>
        /// <remarks>
        /// IFC definition: [URL 'https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcprofileresource/lexical/ifczshapeprofiledef.htm'].
        /// </remarks>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 FlangeThickness
        {
            get
            {
                ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure4 result = this.flangeThickness;
                return result;
            }
            set
            {
                flangeThickness = value;
            }
        }

        /// <summary>
        /// The fillet radius between the web and the flange of the profile.
        /// </summary>
        /// <remarks>
        /// IFC definition: [URL 'https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcprofileresource/lexical/ifczshapeprofiledef.htm'].
        /// </remarks>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNonNegativeLengthMeasure4 FilletRadius
        {
            get
            {
                ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNonNegativeLengthMeasure4 result = this.filletRadius;
                return result;
            }
            set
            {
                filletRadius = value;
            }
        }

        /// <summary>
        /// The radius of the roundings at the edge of the profile.
        /// </summary>
        /// <remarks>
        /// IFC definition: [URL 'https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcprofileresource/lexical/ifczshapeprofiledef.htm'].
        /// </remarks>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNonNegativeLengthMeasure4 EdgeRadius
        {
            get
            {
                ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNonNegativeLengthMeasure4 result = this.edgeRadius;
                return result;
            }
            set
            {
                edgeRadius = value;
            }
        }
		
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
