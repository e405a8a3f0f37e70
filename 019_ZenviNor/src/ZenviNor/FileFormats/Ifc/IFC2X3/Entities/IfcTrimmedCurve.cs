using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.DrawingConversion;
using ZenviNor.FileFormats.Ifc.DrawingConversion.Factories;
using ZenviNor.FileFormats.Ifc.DrawingModel;
using ZenviNor.FileFormats.Ifc.DrawingModel.Geometries;
using ZenviNor.FileFormats.Ifc.DrawingModel.Styles;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities.Metadata;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcTrimmedCurve : IfcBoundedCurve, ITrimmedCurve, IBoundedCurve, ICurve, IGeometricRepresentationItem, IGeometricSetSelect, IIfcEntity, IDrawingEntity
    {
        private IfcCurve basisCurve;

        private IfcCollection<IfcTrimmingSelect> trim1;

        private IfcCollection<IfcTrimmingSelect> trim2;

        private bool senseAgreement;

        private IfcTrimmingPreference? masterRepresentation;

        ICurve ITrimmedCurve.GetBasisCurve()
        {
            return BasisCurve;
        }

        IfcCollection<IIfcSelect> ITrimmedCurve.GetTrim1()
        {
            IfcCollection<IfcTrimmingSelect> trim = Trim1;
            return trim.Select<IIfcSelect>((IfcTrimmingSelect a) => a);
        }

        IfcCollection<IIfcSelect> ITrimmedCurve.GetTrim2()
        {
            IfcCollection<IfcTrimmingSelect> trim = Trim2;
            return trim.Select<IIfcSelect>((IfcTrimmingSelect a) => a);
        }

        bool ITrimmedCurve.GetSenseAgreement()
        {
            return SenseAgreement;
        }

        [MetadataTag]
        public IfcCurve BasisCurve
        {
            get
            {
                return basisCurve;
            }
            set
            {
                basisCurve = value;
            }
        }

        [MetadataTag]
        [IfcCollectionItem(ItemType = typeof(IfcTrimmingSelect))]
        public IfcCollection<IfcTrimmingSelect> Trim1
        {
            get
            {
                return trim1;
            }
            set
            {
                trim1 = value;
            }
        }

        [MetadataTag]
        [IfcCollectionItem(ItemType = typeof(IfcTrimmingSelect))]
        public IfcCollection<IfcTrimmingSelect> Trim2
        {
            get
            {
                return trim2;
            }
            set
            {
                trim2 = value;
            }
        }

        [MetadataTag]
        public bool SenseAgreement
        {
            get
            {
                return senseAgreement;
            }
            set
            {
                senseAgreement = value;
            }
        }

        [MetadataTag]
        public IfcTrimmingPreference? MasterRepresentation
        {
            get
            {
                return masterRepresentation;
            }
            set
            {
                masterRepresentation = value;
            }
        }
    }
}
