using System;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Represents properties of structured table.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class TableProperties : StructuredElementProperties
    {
        private string name;

        /// <summary>
        /// Initializes a new instance of the <see cref="TableProperties"/> class.
        /// </summary>
        /// <param name="name">Name of the element.</param>
        public TableProperties(string name)
            : base(StructuredElementType.Table)
        {
            // A null name is stored as an empty string, so Name is never null.
            SetName(name ?? string.Empty);
        }

        /// <summary>
        /// Gets name of table element.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
        }

        private void SetName(string name)
        {
            this.name = name;
        }
    }
}
