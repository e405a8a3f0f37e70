namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

    /// <summary>
    /// <para>
    /// A structural linear action is a structural action that is predominantly applied to a single line.
    /// </para>
    /// <para>
    /// <para>NOTE  Corresponds to the UML class 'Structural Load Linear Force' in the UOS.</para>
    /// <para>HISTORY: New entity in IFC2x Edition 2 Addendum 1</para>
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcStructuralLinearAction2X3 : IfcStructuralAction2X3
    {
        /// <summary>
        /// <para>
        /// Flag indicating whether the displacements result with respect to the projected length, or to the true, length on the undeformed line.
        /// </para>
        /// <para>
        /// <para>Keyword: FPROJECTEDORTRUE</para>
        /// </para>
        /// </summary>
        [EntityAttribute]
        public IfcProjectedOrTrueLengthEnum2X3? ProjectedOrTrue
        {
            get
            {
                return this.projectedOrTrue;
            }
            set
            {
                this.projectedOrTrue = value;
            }
        }

        private IfcProjectedOrTrueLengthEnum2X3? projectedOrTrue;
    }
}
