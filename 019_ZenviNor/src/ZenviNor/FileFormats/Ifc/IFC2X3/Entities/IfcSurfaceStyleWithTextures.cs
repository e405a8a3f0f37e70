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
using ZenviNor.FileFormats.Ifc.IfcToCadConverter;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
    [GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
    public class IfcSurfaceStyleWithTextures : IfcEntityBase {
        private IfcCollection<IfcSurfaceTexture> textures;

        [DirectAttribute][InverseAttribute(ItemType = typeof(IfcSurfaceTexture))]
        public IfcCollection<IfcSurfaceTexture> Textures {
            get {
                return this.textures;
            }

            set {
                this.textures = value;
            }
        }
    }
}
