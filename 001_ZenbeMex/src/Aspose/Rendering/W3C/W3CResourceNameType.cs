namespace Aspose.Rendering.W3C
{
    /// <summary>
    /// Indicates which type of name is used to resource referencing.
    /// </summary>
    internal enum W3CResourceNameType
    {
        /// <summary>
        /// Value 0, so an unassigned field of this type reads as ElementId.
        /// </summary>
        ElementId,
        CssClassName,
        FileName,
    }
}
