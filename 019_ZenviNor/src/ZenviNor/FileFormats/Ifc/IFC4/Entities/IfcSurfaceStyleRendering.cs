using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSurfaceStyleRendering : IfcSurfaceStyleShading
    {
        private IfcColourOrFactor diffuseColour;
        private IfcColourOrFactor transmissionColour;
        private IfcColourOrFactor diffuseTransmissionColour;
        private IfcColourOrFactor reflectionColour;
        private IfcColourOrFactor specularColour;
        private IfcSpecularHighlightSelect specularHighlight;
        private IfcReflectanceMethodEnum? reflectanceMethod;
        [IfcAttribute]
        public IfcColourOrFactor DiffuseColour
        {
            get
            {
                return this.diffuseColour;
            }

            set
            {
                this.diffuseColour = value;
            }
        }

        [IfcAttribute]
        public IfcColourOrFactor TransmissionColour
        {
            get
            {
                return this.transmissionColour;
            }

            set
            {
                this.transmissionColour = value;
            }
        }

        [IfcAttribute]
        public IfcColourOrFactor DiffuseTransmissionColour
        {
            get
            {
                return this.diffuseTransmissionColour;
            }

            set
            {
                this.diffuseTransmissionColour = value;
            }
        }

        [IfcAttribute]
        public IfcColourOrFactor ReflectionColour
        {
            get
            {
                return this.reflectionColour;
            }

            set
            {
                this.reflectionColour = value;
            }
        }

        [IfcAttribute]
        public IfcColourOrFactor SpecularColour
        {
            get
            {
                return this.specularColour;
            }

            set
            {
                this.specularColour = value;
            }
        }

        [IfcAttribute]
        public IfcSpecularHighlightSelect SpecularHighlight
        {
            get
            {
                return this.specularHighlight;
            }

            set
            {
                this.specularHighlight = value;
            }
        }

        [IfcAttribute]
        public IfcReflectanceMethodEnum? ReflectanceMethod
        {
            get
            {
                return this.reflectanceMethod;
            }

            set
            {
                this.reflectanceMethod = value;
            }
        }
    }
}
