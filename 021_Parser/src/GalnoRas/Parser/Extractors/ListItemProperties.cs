namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// List item properties
    /// </summary>
    public sealed class ListItemProperties : StructuredElementProperties
    {
        /// <summary>
        /// Task state like `checked`, `unchecked`
        /// </summary>
        public const string TaskState = "task_state";
    }
}
