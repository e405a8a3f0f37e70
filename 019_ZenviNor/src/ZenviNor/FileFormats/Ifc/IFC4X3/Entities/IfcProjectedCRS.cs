using IfcIdentifier = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcIdentifier;
using ZenviNor;
using System.Linq;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// Definition from IFC4X3: This entity is a detail class of the EXPRESS supertype IfcCoordinateReferenceSystemSelect. This could, for example be a WEB Mercator projection.
    /// 
    /// EXAMPLE  For an example for the content of a projected coordinate reference system see ISO 19111:2007 Figure 5.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcProjectedCRS : IfcCoordinateReferenceSystem
    {
        /// <summary>
        /// Each identifier is stored as given and is never parsed or validated against a registry
        /// here.
        /// </summary>
        private IfcIdentifier __verticalDatum;
        private IfcIdentifier __mapProjection;
        private IfcIdentifier __mapZone;
        private IfcNamedUnit __mapUnit;
        /// <summary>
        /// Definition from IFC4X3: 
        /// Identifier for the vertical datum, often optional.
        /// </summary>
        [global::ZenviNor.FileFormats.Ifc.IFC4X3.EntityModel.Engine.RequiredAttribute()]
        public IfcIdentifier VerticalDatum
        {
            get => __verticalDatum;
            set => __verticalDatum = value;
        }
        /// <summary>
        /// Definition from IFC4X3: 
        /// Identifier for the map projection.
        /// </summary>
        [global::ZenviNor.FileFormats.Ifc.IFC4X3.EntityModel.Engine.RequiredAttribute()]
        public IfcIdentifier MapProjection
        {
            get => __mapProjection;
            set => __mapProjection = value;
        }
        /// <summary>
        /// Definition from IFC4X3: 
        /// Identifier for the map zone.
        /// </summary>
        [global::ZenviNor.FileFormats.Ifc.IFC4X3.EntityModel.Engine.RequiredAttribute()]
        public IfcIdentifier MapZone
        {
            get => __mapZone;
            set => __mapZone = value;
        }
        /// <summary>
        /// Definition from IFC4X3: 
        /// A definition of the map unit modeled as an IfcNamedUnit.
        /// </summary>
        [global::ZenviNor.FileFormats.Ifc.IFC4X3.EntityModel.Engine.RequiredAttribute()]
        public IfcNamedUnit MapUnit
        {
            get => __mapUnit;
            set => __mapUnit = value;
        }
    }
}
