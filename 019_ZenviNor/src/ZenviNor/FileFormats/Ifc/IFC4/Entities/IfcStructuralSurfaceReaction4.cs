using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// IfcStructuralSurfaceReaction is the reaction to the structural action acting on the structural model, such that the effect of the reaction is distributed over a surface.
    /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcStructuralSurfaceReaction4 : IfcStructuralReaction4
    {
                /// <summary>
                /// Uses the same activity enum as the surface action; null when the record leaves
                /// it unset.
                /// </summary>
                private IfcStructuralSurfaceActivityTypeEnum4? _predefinedType;
        [EntityAttribute]
        public IfcStructuralSurfaceActivityTypeEnum4? PredefinedType
        {
            get
            {
                return _predefinedType;
            }
            set
            {
                _predefinedType = value;
            }
        }

    }
}
