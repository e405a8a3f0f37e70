using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisibleAttribute(false)]
    public class IfcDerivedProfileDef4 : IfcProfileDef4, IParentLink, IProfileDefinition, IIfcEntity, IDrawingEntity
    {
        IProfileDefinition IParentLink.GetBase()
        {
            return ParentProfile;
        }

        IOperatorSource IParentLink.GetSummary()
        {
            return Operator;
        }

        [EntityAttribute]
        public IfcProfileDef4 ParentProfile { get; set; }

        [EntityAttribute]
        public IfcCartesianTransformationOperator2D4 Operator { get; set; }

        [EntityAttribute]
        public IfcLabel4 Label { get; set; }
    }
}
