using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSurfaceStyleLighting : IfcPresentationItem
    {
        private IfcColourRgb diffuseTransmissionColour;
        private IfcColourRgb diffuseReflectionColour;
        private IfcColourRgb transmissionColour;
        private IfcColourRgb reflectanceColour;
        [IfcAttribute]
        public IfcColourRgb DiffuseTransmissionColour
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
        public IfcColourRgb DiffuseReflectionColour
        {
            get
            {
                return this.diffuseReflectionColour;
            }

            set
            {
                this.diffuseReflectionColour = value;
            }
        }

        [IfcAttribute]
        public IfcColourRgb TransmissionColour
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
        public IfcColourRgb ReflectanceColour
        {
            get
            {
                return this.reflectanceColour;
            }

            set
            {
                this.reflectanceColour = value;
            }
        }
    }
}
