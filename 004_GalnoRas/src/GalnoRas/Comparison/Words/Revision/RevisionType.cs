namespace GalnoRas.Comparison.Words.Revision
{
    /// <summary>
    /// Specifies the change that has happened to document.
    /// </summary>
    public enum RevisionType
    {
        /// <summary>
        /// Revision for insert.
        /// </summary>
        Insertion,

        /// <summary>
        /// Revision for delete.
        /// </summary>
        Deletion,

        /// <summary>
        /// A formatting change.
        /// </summary>
        FormatChange,

        /// <summary>
        /// StyleDefinitionChange change.
        /// </summary>
        StyleDefinitionChange,

        /// <summary>
        /// The moving.
        /// </summary>
        Moving,
    }
}
