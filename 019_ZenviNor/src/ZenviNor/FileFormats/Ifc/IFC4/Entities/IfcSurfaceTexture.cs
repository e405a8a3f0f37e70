using System;
using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcSurfaceTexture : IfcPresentationItem
    {
        private IfcBoolean repeatS;
        private IfcBoolean repeatT;
        private IfcIdentifier mode;
        private IfcCartesianTransformationOperator2D textureTransform;
        private IfcCollection<IfcIdentifier> parameter;
        [IfcAttribute]
        public IfcBoolean RepeatS
        {
            get
            {
                return this.repeatS;
            }

            set
            {
                this.repeatS = value;
            }
        }

        [IfcAttribute]
        public IfcBoolean RepeatT
        {
            get
            {
                return this.repeatT;
            }

            set
            {
                this.repeatT = value;
            }
        }

        [IfcAttribute]
        public IfcIdentifier Mode
        {
            get
            {
                return this.mode;
            }

            set
            {
                this.mode = value;
            }
        }

        [IfcAttribute]
        public IfcCartesianTransformationOperator2D TextureTransform
        {
            get
            {
                return this.textureTransform;
            }

            set
            {
                this.textureTransform = value;
            }
        }

        [IfcAttribute]
        [IfcList(ItemType = typeof(IfcIdentifier))]
        public IfcCollection<IfcIdentifier> Parameter
        {
            get
            {
                return this.parameter;
            }

            set
            {
                this.parameter = value;
            }
        }

        private bool IsMappedBy(IfcTextureCoordinate coordinate)
        {
            if (coordinate.Maps != null)
            {
                return coordinate.Maps.Contains(this);
            }

            return false;
        }

        private bool IsUsedInStyle(IfcSurfaceStyleWithTextures style)
        {
            if (style.Textures != null)
            {
                return style.Textures.Contains(this);
            }

            return false;
        }
    }
}
