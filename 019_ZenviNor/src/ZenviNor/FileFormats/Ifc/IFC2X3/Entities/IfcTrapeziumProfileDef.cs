using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.DrawingModel;
using ZenviNor.FileFormats.Ifc.DrawingModel.Geometries;
using ZenviNor.FileFormats.Ifc.DrawingModel.Styles;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities.Metadata;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTrapeziumProfileDef : IfcParameterizedProfileDef, ISectionProfileDef, IGeometricContours, ISweptSolid, IIfcEntity, IDrawingEntity
    {
        private IfcPositiveLengthMeasure bottomXDim;

        private IfcPositiveLengthMeasure topXDim;

        private IfcPositiveLengthMeasure yDim;

        private IfcLengthMeasure topXOffset;

        double ISectionProfileDef.GetBottomWidth()
        {
            return BottomXDim.Value.Value;
        }

        double ISectionProfileDef.GetDepth()
        {
            return YDim.Value.Value;
        }

        double ISectionProfileDef.GetTopWidthOffset()
        {
            return TopXOffset.Value;
        }

        double ISectionProfileDef.GetTopWidth()
        {
            return TopXDim.Value.Value;
        }

        [MetadataTag]
        public IfcPositiveLengthMeasure BottomXDim
        {
            get
            {
                return bottomXDim;
            }
            set
            {
                bottomXDim = value;
            }
        }

        [MetadataTag]
        public IfcPositiveLengthMeasure TopXDim
        {
            get
            {
                return topXDim;
            }
            set
            {
                topXDim = value;
            }
        }

        [MetadataTag]
        public IfcPositiveLengthMeasure YDim
        {
            get
            {
                return yDim;
            }
            set
            {
                yDim = value;
            }
        }

        [MetadataTag]
        public IfcLengthMeasure TopXOffset
        {
            get
            {
                return topXOffset;
            }
            set
            {
                topXOffset = value;
            }
        }
    }
}
