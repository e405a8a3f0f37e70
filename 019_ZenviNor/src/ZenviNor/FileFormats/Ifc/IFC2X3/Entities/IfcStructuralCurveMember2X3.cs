namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

    /// <summary>
    /// <para>
    /// A structural curve member represents a structural member (a member is a rigid assembly of material and structural connections) for which the overall form is curved (i.e. its length is much greater than the dimension of its cross-section). In 3D analysis, a structural curve member could be a curvilinear beam element. In 2D analysis, a structural curve member could be a moment beam element having two degrees of freedom.
    /// </para>
    /// <para>
    /// <para>HISTORY: New entity in IFC2.0.</para>
    /// </para>
    /// </summary>
    /// <remarks>
    /// <para>Definition according to IFC Specification:<br/>A structural curve member is a structural member whose overall form is curved (with its length
    /// being greater, by a significant proportion, than the dimensions of the cross-section).</para>
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcStructuralCurveMember2X3 : IfcStructuralMember2X3
    {
        /// <summary>
        /// <para>
        /// Identifier of the type of the structural curve member.
        /// </para>
        /// <para>
        /// <para>Keyword: PREDEFINEDTYPE</para>
        /// </para>
        /// </summary>
        [EntityAttribute]
        public IfcStructuralCurveTypeEnum2X3? PredefinedType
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

        private IfcStructuralCurveTypeEnum2X3? predefinedType;
    }
}
