using IfcProjectionElementTypeEnum = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcProjectionElementTypeEnum;
using ZenviNor;
using System.Linq;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// Definition from IFC4X3: An IfcProjectionElement is any architectural projection, such as porches or rooftop extension.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcProjectionElement : IfcFeatureElementAddition
    {
        /// <summary>
        /// Nullable, so an element without a predefined type stays null rather than defaulting to
        /// the enum's first member.
        /// </summary>
        private IfcProjectionElementTypeEnum? __predefinedType;
        [global::ZenviNor.FileFormats.Ifc.IFC4X3.EntityModel.Engine.RequiredAttribute()]
        public IfcProjectionElementTypeEnum? PredefinedType
        {
            get => __predefinedType;
            set => __predefinedType = value;
        }
    }
}
