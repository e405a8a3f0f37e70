namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IfcMeasureResource;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
    using ZenviNor.FileFormats.Ifc.IFC2X3.PropertyAndMaterialResource;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    using MessagePack;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDefinedSymbol : IfcGeometricRepresentationItem
    {

        private IfcDefinedSymbolSelect definition = default;

        [zkb]
        public IfcDefinedSymbolSelect Definition
        {
            get
            {
                return this.definition;
            }

            set
            {
                definition = value;
            }
        }

        private IfcCartesianTransformationOperator2D target = default;

        [zkb]
        public IfcCartesianTransformationOperator2D Target
        {
            get
            {
                return this.target;
            }

            set
            {
                target = value;
            }
        }
    }
}
