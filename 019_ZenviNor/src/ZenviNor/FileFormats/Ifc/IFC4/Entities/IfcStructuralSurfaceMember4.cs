using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// IfcStructuralSurfaceMember is a global rigid disc element with six degrees of freedom (DOF), i.e. three translational and three rotational DOFs.If the surface member is modelled in one plane only, the thickness attribute has to be provided.
    /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcStructuralSurfaceMember4 : IfcStructuralMember4
    {
                /// <summary>
                /// Nullable, so an unset type stays distinct from every enum value.
                /// </summary>
                private IfcStructuralSurfaceMemberTypeEnum4? _predefinedType;
        [EntityAttribute]
        public IfcStructuralSurfaceMemberTypeEnum4? PredefinedType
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

                /// <summary>
                /// Typed as a positive length; the setter itself stores the value with no check.
                /// </summary>
                private IfcPositiveLengthMeasure4 _thickness;
        [EntityAttribute]
        public IfcPositiveLengthMeasure4 Thickness
        {
            get
            {
                return _thickness;
            }
            set
            {
                _thickness = value;
            }
        }

    }
}
