using System.Collections.Generic;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// List item properties.
    /// </summary>
    [System.Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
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
        /// Task state property.
        /// </summary>
        public const string TaskState = "task_state";
    }
}
