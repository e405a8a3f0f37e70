using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// IfcStructuralSurfaceAction is the structural action that is cast onto a structural model, such that the effect of the action, originating from a surface, is acting along, or being perpendicular to the normal of the surface.
    /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcStructuralSurfaceAction4 : IfcStructuralAction4
    {
                /// <summary>
                /// Nullable; null means the record says nothing about whether the load is measured
                /// on projected or true length.
                /// </summary>
                private IfcProjectedOrTrueLengthEnum4? _projectedOrTrue;
        [EntityAttribute]
        public IfcProjectedOrTrueLengthEnum4? ProjectedOrTrue
        {
            get
            {
                return _projectedOrTrue;
            }
            set
            {
                _projectedOrTrue = value;
            }
        }

                /// <summary>
                /// Nullable, so an unset activity type stays distinct from every enum value.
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
