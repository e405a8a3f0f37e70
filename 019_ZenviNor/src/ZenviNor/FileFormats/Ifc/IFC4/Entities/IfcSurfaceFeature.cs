using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcSurfaceFeature : IfcFeatureElement
    {
        private IfcSurfaceFeatureTypeEnum? predefinedType;
        [IfcAttribute]
        public IfcSurfaceFeatureTypeEnum? PredefinedType
        {
            get
            {
                return this.predefinedType;
            }

            set
            {
                this.predefinedType = value;
            }
        }
    }
}
