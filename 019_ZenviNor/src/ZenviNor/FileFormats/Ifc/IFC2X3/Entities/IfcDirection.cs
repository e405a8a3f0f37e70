namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IfcMeasureResource;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
    using ZenviNor.FileFormats.Ifc.IFC2X3.PropertyAndMaterialResource;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    using MessagePack;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDirection : IfcGeometricRepresentationItem, aqj, bzb, uui, IIfcEntity, IDrawingEntity
    {

        private IfcCollection<double> directionRatios = new IfcCollection<double>();

        [zkb]
        [yzj(fsyq = typeof(double))]
        public IfcCollection<double> DirectionRatios
        {
            get
            {
                return this.directionRatios;
            }

            set
            {
                directionRatios = value;
            }
        }
    }
}
