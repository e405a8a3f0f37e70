namespace ZenviNor.FileFormats.Cad.CadObjects.UnderlayDefinition
{
    using ZenviNor.FileFormats.Cad.CadConsts;

    /// <summary>
    /// Represents a PDF underlay.
    /// </summary>
    public class CadPdfUnderlayDefinition : CadUnderlayDefinition
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CadPdfUnderlayDefinition"/> class.
        /// </summary>
        public CadPdfUnderlayDefinition()
        {
            // The type name is what sets a PDF definition apart from its base; no other state is
            // added.
            TypeName = CadObjectTypeName.PDFDEFINITION;
        }
    }
}
