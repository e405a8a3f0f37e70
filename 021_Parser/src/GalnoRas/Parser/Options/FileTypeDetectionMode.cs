namespace GalnoRas.Parser.Options
{
    /// <summary>
    /// Specifies file type detection mode.
    /// </summary>
    public enum FileTypeDetectionMode
    {
        /// <summary>
        /// Let <see cref="Parser"/> to decide which mode to use.
        /// Usually <see cref="Content"/> mode used.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Decide file type by it's extension.
        /// Requires less resources but some file types may be determined incorrectly if wrong extension is used.
        /// </summary>
        Extension = 1,

        /// <summary>
        /// Analyze file content to decide type of the file.
        /// Always gives correct results but not efficient for small files.
        /// </summary>
        Content = 2
    }
}
