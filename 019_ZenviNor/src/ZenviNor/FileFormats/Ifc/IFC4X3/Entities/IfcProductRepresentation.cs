using IfcProductRepresentationSelect = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcProductRepresentationSelect;
using IfcText = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcText;
using IfcLabel = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel;
using ZenviNor;
using System.Linq;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// Definition from IFC4X3: An IfcProductRepresentation is a named collection of alternative representations, the IfcRepresentation, of an IfcProductDefinition. An IfcProductDefinition may assume representations of different type (for example, a building storey with an axis, body, footprint and a bounding box representation).
    /// 
    /// HISTORY: New entity in IFC Release 2.0.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcProductRepresentation : IfcEntityBase, IIfcProductRepresentation
    {
        private IfcLabel __name;
        private IfcText __description;
        private IfcCollection<IfcRepresentation> __representations;
        /// <summary>
        /// Exposes Representations through the select type required by IIfcProductRepresentation,
        /// so callers can treat each entry as an IfcRepresentationSelect.
        /// </summary>
        IfcCollection<IfcRepresentationSelect> IIfcProductRepresentation.GetRepresentationSelects()
        {
            // Each element is passed through unchanged; only the static element type of the
            // collection differs.
            return Representations.Select(new IfcSelect<IfcRepresentation, IfcRepresentationSelect>((representation) => { return representation; }));
        }
        /// <summary>
        /// Definition from IFC4X3: 
        /// Optional name for the product representation.
        /// </summary>
        [global::ZenviNor.FileFormats.Ifc.IFC4X3.EntityModel.Engine.RequiredAttribute()]
        public IfcLabel Name
        {
            get => __name;
            set => __name = value;
        }
        /// <summary>
        /// Definition from IFC4X3: 
        /// Optional description for the product representation.
        /// </summary>
        [global::ZenviNor.FileFormats.Ifc.IFC4X3.EntityModel.Engine.RequiredAttribute()]
        public IfcText Description
        {
            get => __description;
            set => __description = value;
        }
        /// <summary>
        /// Definition from IFC4X3: 
        /// List of one or more alternative IfcRepresentations (e.g. 'Body', wire frame type of representation) defining the shape of the product.
        /// </summary>
        [global::ZenviNor.FileFormats.Ifc.IFC4X3.EntityModel.Engine.AggregateAttribute(ElementType = typeof(IfcRepresentation))]
        [global::ZenviNor.FileFormats.Ifc.IFC4X3.EntityModel.Engine.RequiredAttribute()]
        public IfcCollection<IfcRepresentation> Representations
        {
            get => __representations;
            set => __representations = value;
        }
    }
}
