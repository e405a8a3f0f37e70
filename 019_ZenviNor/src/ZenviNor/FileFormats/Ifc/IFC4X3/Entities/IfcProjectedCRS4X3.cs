namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using ZenviNor.ImageOptions;

    /// <summary>
    /// Defines a projected coordinate reference system (CRS).
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcProjectedCRS4X3 : IfcCoordinateReferenceSystem4X3
    {
        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier4X3 verticalDatum;

        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier4X3 mapProjection;

        private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier4X3 mapZone;

        private IfcNamedUnit4X3 mapUnit;

        /// <summary>
        /// Any defined vertical datum.
        /// </summary>
        [EntityAttributeAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier4X3 VerticalDatum
        {
            get
            {
                return verticalDatum;
            }

            set
            {
                verticalDatum = value;
            }
        }

        /// <summary>
        /// The map projection against which this CRS is defined.
        /// </summary>
        [EntityAttributeAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier4X3 MapProjection
        {
            get
            {
                return mapProjection;
            }

            set
            {
                mapProjection = value;
            }
        }

        /// <summary>
        /// Specifies the zone of the map projection.
        /// </summary>
        [EntityAttributeAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier4X3 MapZone
        {
            get
            {
                return mapZone;
            }

            set
            {
                mapZone = value;
            }
        }

        /// <summary>
        /// The unit of the map coordinates.
        /// </summary>
        [EntityAttributeAttribute]
        public IfcNamedUnit4X3 MapUnit
        {
            get
            {
                return mapUnit;
            }

            set
            {
                mapUnit = value;
            }
        }
    }
}
