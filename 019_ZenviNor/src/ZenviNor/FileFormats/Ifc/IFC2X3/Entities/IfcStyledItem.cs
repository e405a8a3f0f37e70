using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Actor;
using ZenviNor.FileFormats.Ifc.IFC2X3.ExternalReferenceResource;
using ZenviNor.FileFormats.Ifc.IFC2X3.GeometricConstraintResource;
using ZenviNor.FileFormats.Ifc.IFC2X3.GeometricModelResource;
using ZenviNor.FileFormats.Ifc.IFC2X3.GeometryResource;
using ZenviNor.FileFormats.Ifc.IFC2X3.ProductExtension;
using ZenviNor.FileFormats.Ifc.IFC2X3.RepresentationResource;
using ZenviNor.FileFormats.Ifc.IFC2X3.StructuralElementsDomain;
using ZenviNor.FileFormats.Ifc.IFC2X3.TopologyResource;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IfcToCadConverter;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
    [GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
    public class IfcStyledItem : IfcRepresentationItem, IIfcStyleAssignmentSelect, IIfcStyledItem, IIfcEntity, IDrawingEntity {
        private IfcRepresentationItem item;
        private IfcCollection<IfcPresentationStyleAssignment> styles;
        private IfcLabel name;

        IfcCollection<IIfcPresentationStyleSelect> IIfcStyleAssignmentSelect.GetStyles() {
            var result = Styles;
            return result.Select<IIfcPresentationStyleSelect>(a => (IIfcPresentationStyleSelect) a);
        }

        [DirectAttribute]
        public IfcRepresentationItem Item {
            get {
                return this.item;
            }

            set {
                this.item = value;
            }
        }

        [DirectAttribute][InverseAttribute(ItemType = typeof(IfcPresentationStyleAssignment))]
        public IfcCollection<IfcPresentationStyleAssignment> Styles {
            get {
                return this.styles;
            }

            set {
                this.styles = value;
            }
        }

        [DirectAttribute]
        public IfcLabel Name {
            get {
                return this.name;
            }

            set {
                this.name = value;
            }
        }
    }
}
