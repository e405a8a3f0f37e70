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
    public abstract class IfcSurfaceTexture : IfcEntityBase {
        private bool repeatS;
        private bool repeatT;
        private IfcSurfaceTextureEnum? textureType;
        private IfcCartesianTransformationOperator2D textureTransform;

        [DirectAttribute]
        public bool RepeatS {
            get {
                return this.repeatS;
            }

            set {
                this.repeatS = value;
            }
        }

        [DirectAttribute]
        public bool RepeatT {
            get {
                return this.repeatT;
            }

            set {
                this.repeatT = value;
            }
        }

        [DirectAttribute]
        public IfcSurfaceTextureEnum? TextureType {
            get {
                return this.textureType;
            }

            set {
                this.textureType = value;
            }
        }

        [DirectAttribute]
        public IfcCartesianTransformationOperator2D TextureTransform {
            get {
                return this.textureTransform;
            }

            set {
                this.textureTransform = value;
            }
        }
    }
}
