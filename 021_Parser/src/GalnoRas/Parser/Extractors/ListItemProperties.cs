namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// List item properties
    /// </summary>
    public sealed class ListItemProperties : StructuredElementProperties
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ListItemProperties"/> class.
        /// </summary>
        public ListItemProperties()
            : base(StructuredElementType.ListItem)
        {
        }

        /// <summary>
        /// Task state like `checked`, `unchecked`
        /// </summary>
        public const string TaskState = "task_state";
    }
}
